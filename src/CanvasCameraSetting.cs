/*
 * On Start, switches the attached Canvas to screen-space-camera mode, binds it to the main camera
 * and sets its sorting layer from the enum value chosen in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class CanvasCameraSetting : MonoBehaviour
{
    public enum SortingLayer
    {
        BACK,
        DEFAULT,
        FRONT,
    }
    public SortingLayer layer_ = SortingLayer.DEFAULT;

    /// <summary>
    /// Maps each enum value to a sorting layer name; every enum member needs an entry, or the
    /// lookup in InitializeCanvas throws.
    /// </summary>
    private readonly Dictionary<SortingLayer, string> SORTING_LAYER_NAME_LIST =
        new Dictionary<SortingLayer, string>()
    {
        { SortingLayer.BACK, "Back" },
        { SortingLayer.DEFAULT, "Default" },
        { SortingLayer.FRONT, "Front" },
    };

    private void Start()
    {
        InitializeCanvas();
    }
    
    private void InitializeCanvas()
    {
        Canvas canvas = GetComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = Camera.main;
        canvas.sortingLayerName = SORTING_LAYER_NAME_LIST[ layer_ ];
    }
}
