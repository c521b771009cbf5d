/*
 * Maps a shop category to its display word, so each of the four known categories gets its own
 * name.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace PelvoTro
{
    static public class GlobalMembersSceneBuffShop
    {
        internal static string shopCategoryToStr (ShopType nCategory)
        {
            // "Shop" is the fallback, so any category other than the four tested below returns it.
            string sRet = "Shop";
            if (nCategory == ShopType.SHOP_COINS)
            {
                sRet = "Coins";
            }
            else if (nCategory == ShopType.SHOP_BOTS)
            {
                sRet = "Bots";
            }
            else if (nCategory == ShopType.SHOP_CRYSTALS)
            {
                sRet = "Crystals";
            }
            else if (nCategory == ShopType.SHOP_BATTERIES)
            {
                sRet = "Batteries";
            }
            return sRet;
        }
    };
}
