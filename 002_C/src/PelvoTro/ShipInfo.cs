/*
 * Plain data holder for one ship, filled and read by other code; nName starts at -1 and pItem
 * starts at null.
 */
namespace PelvoTro
{
    public class ShipInfo
    {
        public int nIndex;
        public int nPrice;
        public int nPlanes;
        public string sLayout;
        public string sThumbnail;
        public int nName;
        public GuiMenuShipItem pItem;

        public ShipInfo()
        {
            nIndex = 0;
            nPrice = 0;
            nPlanes = 0;
            pItem = null;
            nName = -1;
        }
    }
}
