/*
 * Blanket tool that forwards Start and Update unchanged, so all of its behaviour comes from
 * ToolBase.
 */
using UnityEngine;

//-----------------------------------------------------
// 毛布のクラス
//-----------------------------------------------------
public class CoverletTool : ToolBase
{
    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
    }
}
