/*
 * An NGButton that also carries a stage index, which is set in the constructor and read back
 * through GetIndex.
 */
using UnityEngine;
using NG;

public class StageButton : NGButton {

    private int index;
    public StageButton(NG.NGGUI.LAYOUT layout, Rect rect, string textureName, NGButton.delegateResult function, int index)
        : base(layout, rect, textureName, function, false)
    {
        this.index = index;
    }
    public int GetIndex()
    {
        return index;
    }
}
