/*
 * Links neighbouring lectors and page fillers; UpdateContent asks its PageFiller to redraw.
 */
using UnityEngine;

[RequireComponent(typeof(PageFiller))]
public class ScrollerLector : ScriptableObject {

    public int ID;
    public bool isBlocked;
    public int index;
    public ScrollerLector previusLector;
    public ScrollerLector nextLector;
    public PageFiller pageFiller;
    public UpgradePanelFiller upgradePanelFiller;

    public void UpdateContent()
    {
        pageFiller.UpdatePage();
    }
}
