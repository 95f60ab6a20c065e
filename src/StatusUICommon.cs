/*
 * Drives one status row: Start adds a HeartIcon to every child of the heart area, SetStatus fills
 * hearts from a count, and IsEnabledToInitializeHeart tells a parent when the row and all its
 * hearts have started.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatusUICommon : MonoBehaviour
{
    private readonly string HEART_AREA_NAME = "AreaIcon/AreaHorizontal";

    private HeartIcon[] heartIconList_;

    private bool isCompletedInitialize_;

    private void Start()
    {
        RegisterHeartIconObjects();

        isCompletedInitialize_ = true;
    }

    public void SetStatus( int value )
    {
        // Calls made before Start has built the list are dropped.
        if ( heartIconList_ == null )
        {
            return;
        }

        for ( int i = 0; i < heartIconList_.Length; i++ )
        {
            // The value is the number of filled hearts from the left: with five hearts and value
            // 3, indices 0 to 2 fill and 3 to 4 empty; zero or less empties all, and anything
            // above the count fills all.
            if ( i < value )
            {
                heartIconList_[ i ].SetFull();
            }
            else
            {
                heartIconList_[ i ].SetEmpty();
            }
        }
    }

    public void SetStatusNameText( string textId )
    {
        GetComponentInChildren<Text>().text = SingletonMonoBehaviour<TextDatabaseSystem>.Instance.GetText( textId );
    }

    private void RegisterHeartIconObjects()
    {
        GameObject heartArea = transform.Find( HEART_AREA_NAME ).gameObject;

        heartIconList_ = new HeartIcon[heartArea.transform.childCount];
        for ( int i = 0; i < heartIconList_.Length; i++ )
        {
            GameObject heartObject = heartArea.transform.GetChild( i ).gameObject;
            heartIconList_[ i ] = heartObject.AddComponent<HeartIcon>();
        }
    }

    public bool IsEnabledToInitializeHeart()
    {
        if ( !isCompletedInitialize_ )
        {
            return false;
        }

        for ( int i = 0; i < heartIconList_.Length; i++ )
        {
            if ( !heartIconList_[ i ].IsCompletedInitialize() )
            {
                return false;
            }
        }

        return true;
    }
}
