/*
 * Bundles buy and cancel callbacks with the screen and button values to log.
 */
using UnityEngine;

using Tortavel.Kubiko.API;

namespace Tortavel.Kubiko.UserInterface.Popups
{
    class PopupShopData
    {
        public System.Action<StoreItemType> BuyPack;
        public System.Action Cancel;
        public LogScreens Screen;
        public LogButtons Button;
    }
}
