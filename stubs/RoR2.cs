// Stand-in for Risk of Rain 2, the game (not served by any registry here): the body prefabs that SweetsSkinPack
// loads, each with its model, renderers and default skin, and the body and survivor catalogs it reads and writes.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace RoR2
{
    public class SkinDef : ScriptableObject
    {
        public SkinDef[] baseSkins;
        public Sprite icon;
        public string nameToken;
        public string unlockableName;
        public GameObject rootObject;
        public GameObjectActivation[] gameObjectActivations;
        public CharacterModel.RendererInfo[] rendererInfos;
        public MeshReplacement[] meshReplacements;
        public ProjectileGhostReplacement[] projectileGhostReplacements;
        public MinionSkinReplacement[] minionSkinReplacements;

        public struct GameObjectActivation
        {
        }

        public struct MeshReplacement
        {
            public Renderer renderer;
            public Mesh mesh;
        }

        public struct ProjectileGhostReplacement
        {
        }

        public struct MinionSkinReplacement
        {
            public GameObject minionBodyPrefab;
            public SkinDef minionSkin;
        }
    }

    public class ModelSkinController : MonoBehaviour
    {
        public SkinDef[] skins;
    }

    public class CharacterModel : MonoBehaviour
    {
        public RendererInfo[] baseRendererInfos;

        public struct RendererInfo
        {
            public Material defaultMaterial;
            public ShadowCastingMode defaultShadowCastingMode;
            public bool ignoreOverlays;
            public Renderer renderer;
        }
    }

    public enum BodyIndex
    {
        None = -1
    }

    public static class BodyCatalog
    {
        // Each body's name and how many renderers its model has.
        private static readonly KeyValuePair<string, int>[] bodies =
        {
            new KeyValuePair<string, int>("CommandoBody", 7),
            new KeyValuePair<string, int>("HuntressBody", 12),
            new KeyValuePair<string, int>("Bandit2Body", 8),
            new KeyValuePair<string, int>("ToolbotBody", 6),
            new KeyValuePair<string, int>("EngiBody", 5),
            new KeyValuePair<string, int>("EngiTurretBody", 1),
            new KeyValuePair<string, int>("EngiWalkerTurretBody", 1),
            new KeyValuePair<string, int>("MercBody", 5),
            new KeyValuePair<string, int>("TreebotBody", 4),
            new KeyValuePair<string, int>("CrocoBody", 4),
            new KeyValuePair<string, int>("CaptainBody", 7)
        };

        private static GameObject[] bodyPrefabs = new GameObject[0];
        private static SkinDef[][] skins = new SkinDef[0][];

        // The game loads its body prefabs, then lists each body's skins from its ModelSkinController.
        public static void Init()
        {
            bodyPrefabs = new GameObject[bodies.Length];
            skins = new SkinDef[bodies.Length][];
            for (int i = 0; i < bodies.Length; i++)
            {
                bodyPrefabs[i] = MakeBody(bodies[i].Key, bodies[i].Value);
                Resources.assets["Prefabs/CharacterBodies/" + bodies[i].Key] = bodyPrefabs[i];
                skins[i] = bodyPrefabs[i].GetComponentInChildren<ModelSkinController>().skins;
            }
        }

        public static BodyIndex FindBodyIndex(GameObject bodyObject)
        {
            return (BodyIndex)Array.IndexOf(bodyPrefabs, bodyObject);
        }

        public static SkinDef[] GetBodySkins(BodyIndex bodyIndex)
        {
            return skins[(int)bodyIndex];
        }

        private static GameObject MakeBody(string bodyName, int rendererCount)
        {
            GameObject body = new GameObject(bodyName);
            GameObject model = body.AddChild("mdl" + bodyName.Replace("Body", ""));
            Material material = new Material("mat" + bodyName);
            material.SetTexture("_MainTex", new Texture { name = "tex" + bodyName });
            // Each model here gets a single renderer info with its renderer left unset, whatever
            // its renderer count, so no child renderer matches it; in the game each entry names
            // one of the model's renderers.
            model.AddComponent<CharacterModel>().baseRendererInfos = new CharacterModel.RendererInfo[]
            {
                new CharacterModel.RendererInfo { defaultMaterial = material }
            };
            SkinDef defaultSkin = ScriptableObject.CreateInstance<SkinDef>();
            defaultSkin.name = "skin" + bodyName + "Default";
            defaultSkin.nameToken = "Default";
            model.AddComponent<ModelSkinController>().skins = new SkinDef[] { defaultSkin };
            for (int i = 0; i < rendererCount; i++)
            {
                model.AddChild(model.name + "Mesh" + i).AddComponent<Renderer>();
            }
            return body;
        }
    }

    public class SurvivorDef
    {
        public GameObject bodyPrefab;
    }

    public static class SurvivorCatalog
    {
        private static readonly string[] survivorBodies =
        {
            "CommandoBody", "HuntressBody", "Bandit2Body", "ToolbotBody", "EngiBody", "MercBody", "TreebotBody", "CrocoBody", "CaptainBody"
        };

        private static SurvivorDef[] survivorDefs = new SurvivorDef[0];

        // Runs through every hook added to On.RoR2.SurvivorCatalog.Init; the game's own init is the innermost call.
        public static void Init()
        {
            On.RoR2.SurvivorCatalog.Run(() =>
            {
                survivorDefs = Array.ConvertAll(survivorBodies, body => new SurvivorDef { bodyPrefab = Resources.Load<GameObject>("Prefabs/CharacterBodies/" + body) });
            });
        }

        public static SurvivorDef FindSurvivorDefFromBody(GameObject body)
        {
            return Array.Find(survivorDefs, survivorDef => survivorDef.bodyPrefab == body);
        }

        public static IEnumerable<SurvivorDef> allSurvivorDefs => survivorDefs;
    }
}
