// Replacement for the EnigmaticThunder mod's Loadouts and Reflection modules (not served by any registry here),
// written from how SweetsSkinPack calls them: it makes skins, adds them to a body and paints their icons.
using System;
using System.Reflection;
using RoR2;
using UnityEngine;

namespace EnigmaticThunder.Modules
{
    public static class Loadouts
    {
        public struct SkinDefInfo
        {
            public SkinDef[] BaseSkins;
            public Sprite Icon;
            public string NameToken;
            public string UnlockableName;
            public GameObject RootObject;
            public CharacterModel.RendererInfo[] RendererInfos;
            public SkinDef.MeshReplacement[] MeshReplacements;
            public SkinDef.GameObjectActivation[] GameObjectActivations;
            public SkinDef.ProjectileGhostReplacement[] ProjectileGhostReplacements;
            public SkinDef.MinionSkinReplacement[] MinionSkinReplacements;
            public string Name;
        }

        public static SkinDef CreateNewSkinDef(SkinDefInfo skin)
        {
            SkinDef skinDef = ScriptableObject.CreateInstance<SkinDef>();
            skinDef.name = skin.Name;
            skinDef.baseSkins = skin.BaseSkins;
            skinDef.icon = skin.Icon;
            skinDef.nameToken = skin.NameToken;
            skinDef.unlockableName = skin.UnlockableName;
            skinDef.rootObject = skin.RootObject;
            skinDef.rendererInfos = skin.RendererInfos;
            skinDef.meshReplacements = skin.MeshReplacements;
            skinDef.gameObjectActivations = skin.GameObjectActivations;
            skinDef.projectileGhostReplacements = skin.ProjectileGhostReplacements;
            skinDef.minionSkinReplacements = skin.MinionSkinReplacements;
            return skinDef;
        }

        // The body's existing skins stay first; the new one goes last.
        public static void AddSkinToCharacter(GameObject body, SkinDef skin)
        {
            ModelSkinController skinController = body.GetComponentInChildren<ModelSkinController>();
            SkinDef[] skins = new SkinDef[skinController.skins.Length + 1];
            skinController.skins.CopyTo(skins, 0);
            skins[skins.Length - 1] = skin;
            skinController.skins = skins;
        }

        // A square icon cut along its diagonals into four triangles, one colour to each side.
        public static Sprite CreateSkinIcon(Color top, Color right, Color bottom, Color left)
        {
            const int size = 128;
            Texture2D texture = new Texture2D(size, size);
            for (int x = 0; x < size; x++)
            {
                for (int y = 0; y < size; y++)
                {
                    bool aboveRising = y >= x;
                    bool aboveFalling = y >= size - 1 - x;
                    texture.SetPixel(x, y, aboveRising ? (aboveFalling ? top : left) : (aboveFalling ? right : bottom));
                }
            }
            return Sprite.Create(texture, new Rect(0, 0, size, size), new Vector2(0.5f, 0.5f));
        }
    }
}

namespace EnigmaticThunder.Util
{
    public static class Reflection
    {
        private const BindingFlags StaticField = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static T GetFieldValue<T>(Type staticType, string fieldName)
        {
            return (T)staticType.GetField(fieldName, StaticField).GetValue(null);
        }

        public static void SetFieldValue<T>(Type staticType, string fieldName, T value)
        {
            staticType.GetField(fieldName, StaticField).SetValue(null, value);
        }
    }
}
