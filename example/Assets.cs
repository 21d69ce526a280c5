// The build's assets that the scripts load through Addressables: the clothing skins, each with a
// Skin and a SkinItem tag that the server's products and assets name, and the main menu's
// notification. Art is a blank placeholder.
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;

namespace Example
{
    public static class Assets
    {
        public const string NotificationKey = "MainMenuNotif";

        // label, tag, name, has an animation, is glasses
        static readonly (string label, string tag, string name, bool anim, bool glass)[] skins =
        {
            ("hats", "crown", "Crown", false, false),
            ("hats", "cap", "Cap", true, false),
            ("pants", "jeans", "Jeans", false, false),
            ("body", "suit", "Suit", true, false),
            ("glasses", "sunglasses", "Sunglasses", false, true),
        };

        public static void Register()
        {
            foreach (var s in skins)
            {
                GameObject skin = PlayerLoop.Asset(Build.World("Skin " + s.name, null));
                skin.AddComponent<SpriteRenderer>();
                if (s.anim) skin.AddComponent<Animator>();
                Skin component = skin.AddComponent<Skin>();
                component.skin = new SkinItem { name = s.name, tag = s.tag, position = new Vector3(0, 0.3f, 0) };
                component.hasAnim = s.anim;
                component.isGlass = s.glass;
                component.itemImage = Build.Ui<Image>(s.name + " Item", skin.transform);
                component.storeImage = Build.Ui<Image>(s.name + " Store", skin.transform);
                component.closetImage = Build.Ui<Image>(s.name + " Closet", skin.transform);
                Addressables.Register(skin, s.tag, s.label);
            }
            GameObject notif = PlayerLoop.Asset(Build.Ui("Menu Notification", null));
            Build.Label("Text", notif.transform, "Tonight: double coins");
            Addressables.Register(notif, NotificationKey);
        }

        /// <summary>A scene's SkinsManager, loading each clothing list by its label.</summary>
        public static SkinsManager Skins()
        {
            SkinsManager skins = Build.World("Skins", null).AddComponent<SkinsManager>();
            skins.hatLabel = new AssetLabelReference { labelString = "hats" };
            skins.pantLabel = new AssetLabelReference { labelString = "pants" };
            skins.bodyLabel = new AssetLabelReference { labelString = "body" };
            skins.glassLabel = new AssetLabelReference { labelString = "glasses" };
            return skins;
        }
    }
}
