namespace DalveRa
{
    /// <summary>
    /// The wrap content of the game hall's slot carousel: NGUI's UIWrapContent with the carousel's
    /// item size (SlotsList sizes its drag collider from itemSize).
    /// </summary>
    public class SlotsWrapContent : UIWrapContent
    {
    }
}
