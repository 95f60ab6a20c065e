/*
 * Rebuilds the assigned Graphic's mesh every frame; Reset fills the field from the same
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetDirty : MonoBehaviour
{
	public Graphic m_graphic;

	void Reset()
	{
		m_graphic = GetComponent<Graphic>();
	}

	void Update()
	{
		m_graphic.SetVerticesDirty();
	}
}
