/*
 * A single heart in a status row: SetFull and SetEmpty drive the HeartIsOn bool on the attached
 * Animator, and IsCompletedInitialize reports whether Start has run, which StatusUICommon polls
 * before setting hearts.
 */
using UnityEngine;

public class HeartIcon : MonoBehaviour
{
    private readonly string HEART_IMAGE_NAME = "ImgHeart";
    private readonly string HEART_ANIME_TRIGGER_NAME = "HeartIsOn";
    
    private bool isCompletedInitialize_;

    private void Start()
    {
        GameObject image = transform.Find( HEART_IMAGE_NAME ).gameObject;

        isCompletedInitialize_ = true;
    }

    public void SetFull()
    {
        Animator animator = GetComponent<Animator>();
        animator.SetBool( HEART_ANIME_TRIGGER_NAME, true );
    }

    public void SetEmpty()
    {
        Animator animator = GetComponent<Animator>();
        animator.SetBool( HEART_ANIME_TRIGGER_NAME, false );
    }

    public bool IsCompletedInitialize()
    {
        return isCompletedInitialize_;
    }
}
