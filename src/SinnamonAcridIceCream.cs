/*
 * Adds extra skins to several existing survivors, and one to the Engineer's turret, after the
 * game's survivor catalog is built. On startup the plugin loads one embedded asset bundle into a
 * shared static field and hooks SurvivorCatalog.Init; the hook runs the game's own initialization
 * first and then calls thirteen skin methods in a fixed sequence. Each method finds a vanilla body
 * prefab, clones a vanilla material, swaps in a texture taken from the bundle, and assigns that
 * material to renderers chosen by their index in the model. It then builds a SkinDef through
 * EnigmaticThunder's Loadouts helpers, attaches it, and writes the model's skins array into
 * BodyCatalog's private skins table by reflection. The Engineer method also creates a turret skin
 * first and links it to the Engineer skin as a minion skin replacement.
 */
using BepInEx;
using RoR2;
using EnigmaticThunder.Modules;
using EnigmaticThunder.Util;
using System.Reflection;
using UnityEngine;
using System;
using System.Security;
using System.Security.Permissions;
using UnityEngine.Rendering;

namespace SweetsSkinPack
{
    /// <summary>
    /// The hard dependency makes BepInEx load this plugin only when the EnigmaticThunder plugin is
    /// present, and only after it. The Loadouts and Reflection helpers used by every skin method
    /// come from the EnigmaticThunder namespaces imported above.
    /// </summary>
    [BepInDependency("com.EnigmaDev.EnigmaticThunder", BepInDependency.DependencyFlags.HardDependency)]

    [BepInPlugin("com.Garterio.SweetsSkinPack", "SweetsSkinPack", "1.2.0")]

    public class SinnamonAcridIceCream : BaseUnityPlugin
    {
        /// <summary>
        /// Holds the bundle that supplies every texture and mesh the skin methods read by asset
        /// name. Because it is static it outlives any single plugin instance, which is why Awake
        /// checks it for null before loading. It must be set before the catalog hook fires, or each
        /// skin method fails on its first LoadAsset call.
        /// </summary>
        public static AssetBundle MainAssetBundle;
        // The Awake() method is run at the very start when the game is initialized.

        private void Awake()
        {
            // Unity will not load a bundle whose contents are already loaded, so this guard keeps
            // a second Awake from trying to load the same bundle again.
            if (MainAssetBundle == null)
            {
                // The bundle is embedded in the plugin assembly as a manifest resource. The name
                // must match the embedded resource name exactly, or GetManifestResourceStream
                // returns null and no bundle is loaded.
                using (var assetStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("SweetsSkinPack.acridic"))
                {
                    MainAssetBundle = AssetBundle.LoadFromStream(assetStream);
                }
            }
            // Hooks SurvivorCatalog.Init through the On hooks. The skins can only be built once
            // the catalog exists, because every method begins by looking up a SurvivorDef from a
            // body prefab.
            On.RoR2.SurvivorCatalog.Init += (orig) =>
            {
                // orig must run first so the survivor catalog is filled in before any lookup;
                // calling the skin methods ahead of it would run FindSurvivorDefFromBody against a
                // catalog that has not been built.
                orig();
                // The calls run one after another with no exception handling, so an exception in
                // one method, such as a renderer index past the end of a model's array or a bundle
                // asset name that does not resolve, stops every method after it. The order also
                // fixes the order in which the four Acrid skins reach Loadouts.AddSkinToCharacter.
                AddSherbetAcrid();
                AddCookieAcrid();
                AddSourCandyAcrid();
                // Each method resolves its own prefab and keeps its own locals, so moving a call
                // up or down changes only the order of skins on a body, not which body a skin
                // lands on.
                AddSourGummyWormMulT();
                AddChocolateMulT();
                AddLuckyCharmsREX();
                AddCottonCandyBandit();
                AddGummyBearHuntress();
                // Produces two skins in one call: one for the Engineer's turret body and one for
                // the Engineer that refers to it.
                AddNapolitanEngineer();
                AddMochiMerc();
                AddLoopsCommando();
                // A fourth Acrid skin, called after the other bodies; it repeats the steps of the
                // earlier Acrid methods with a different bundle texture.
                AddPebblesAcrid();
                AddCrunchCap();
            };
        }

        /// <summary>
        /// Builds an Acrid skin and sets the pattern the other methods repeat: find the body, clone
        /// and retexture a material, describe the skin, attach it, then refresh BodyCatalog. It
        /// expects the CrocoBody model to hold at least four renderers, since indices 2 and 3 are
        /// used, and a ModelSkinController with at least one skin, since skins[0] is read.
        /// </summary>
        private void AddSherbetAcrid()
        {

            // This prefab serves only as a key for the survivor catalog; the object actually
            // edited is the bodyPrefab taken from the SurvivorDef.
            GameObject prefab = Resources.Load<GameObject>("prefabs/characterbodies/CrocoBody");
            SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(prefab);
            GameObject rootObject = survivorDef.bodyPrefab;
            // Passing true includes inactive renderers, so the indices below also count disabled
            // children. The array follows the model's hierarchy order, so adding, removing or
            // reordering children shifts every index this method relies on.
            Renderer[] renderers = rootObject.GetComponentsInChildren<Renderer>(true);
            // The skin controller lives on the model object below the body root, not on the body
            // root itself; its GameObject becomes the skin's RootObject.
            ModelSkinController MSC = rootObject.GetComponentInChildren<ModelSkinController>();
            GameObject ModelObject = MSC.gameObject;

            // Instantiate makes a separate copy, so changing its color and texture leaves the
            // vanilla material used by the default skin untouched. Starting from the first default
            // renderer's material gives the new skin that material's shader and settings.
            Material crocoMat = UnityEngine.Object.Instantiate<Material>(Resources.Load<GameObject>("Prefabs/CharacterBodies/CrocoBody").GetComponentInChildren<CharacterModel>().baseRendererInfos[0].defaultMaterial);
            // Resets the tint to white on the copy so any tint in the vanilla material is not
            // carried into the new skin.
            crocoMat.SetColor("_Color", Color.white);
            // The bundle stores each texture inside a material, and only that material's _MainTex
            // is copied. If the asset name does not resolve, LoadAsset returns null and GetTexture
            // throws, which ends this method and every one after it in the hook.
            crocoMat.SetTexture("_MainTex", MainAssetBundle.LoadAsset<Material>("mat").GetTexture("_MainTex"));

            // SkinDefInfo is the description Loadouts turns into a SkinDef. MSC.skins[0] is passed
            // as the base skin, so this skin is layered on the controller's first skin.
            var skinInfo = new Loadouts.SkinDefInfo
            {
                Icon = Loadouts.CreateSkinIcon(new Color(0.5f, 1f, 0.9f), new Color(1f, 0.7f, 1f), new Color(0.6f, 1f, 0.7f), new Color(0.9f, 1f, 0.4f)),

                Name = "Rainbow Sherbet",
                NameToken = "Rainbow Sherbet",
                RootObject = ModelObject,

                BaseSkins = new SkinDef[]
                {
                    MSC.skins[0]
                },

                UnlockableName = "",
                GameObjectActivations = new SkinDef.GameObjectActivation[]
                {

                },
                RendererInfos = new CharacterModel.RendererInfo[]
                {
                    new CharacterModel.RendererInfo
                    {
                        // Both entries share one material, so renderers 2 and 3 get the same
                        // texture. Renderers left out of this list do not receive the new
                        // material.
                        defaultMaterial = crocoMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[2]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = crocoMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[3]
                    }
                },
                MeshReplacements = new SkinDef.MeshReplacement[0],
                ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
            };

            // CreateNewSkinDef builds the SkinDef from the description, and AddSkinToCharacter
            // attaches it to the body found above.
            SkinDef skin = Loadouts.CreateNewSkinDef(skinInfo);
            Loadouts.AddSkinToCharacter(rootObject, skin);
            // BodyCatalog keeps its own per-body skin arrays in a private static field named
            // skins, read here by reflection. The slot for this body is overwritten with the
            // controller's skins array as it stands after AddSkinToCharacter has run, which is why
            // this step must come after that call.
            SkinDef[][] skinDefArrays = Reflection.GetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins");
            // FindBodyIndex gives the body's catalog position, cast to int so it can index the
            // outer array.
            skinDefArrays[(int)BodyCatalog.FindBodyIndex(rootObject)] = MSC.skins;
            Reflection.SetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins", skinDefArrays);


        }
        /// <summary>
        /// A second Acrid skin with the same structure as the sherbet one; only the bundle material
        /// name, icon colors and display names differ. The base skin is again read as MSC.skins[0]
        /// at the time this method runs.
        /// </summary>
        private void AddCookieAcrid()
        {

            GameObject prefab = Resources.Load<GameObject>("prefabs/characterbodies/CrocoBody");
            SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(prefab);
            GameObject rootObject = survivorDef.bodyPrefab;
            // The renderer array is rebuilt here because each method works from its own locals and
            // shares nothing with the others but MainAssetBundle and the catalog field.
            Renderer[] renderers = rootObject.GetComponentsInChildren<Renderer>(true);
            ModelSkinController MSC = rootObject.GetComponentInChildren<ModelSkinController>();
            GameObject ModelObject = MSC.gameObject;

            // A fresh clone for each skin keeps the cookie texture from overwriting the material
            // already handed to the sherbet skin.
            Material crocoMat = UnityEngine.Object.Instantiate<Material>(Resources.Load<GameObject>("Prefabs/CharacterBodies/CrocoBody").GetComponentInChildren<CharacterModel>().baseRendererInfos[0].defaultMaterial);
            crocoMat.SetColor("_Color", Color.white);
            // cookie names a material inside the bundle; only its _MainTex texture is copied onto
            // the clone.
            crocoMat.SetTexture("_MainTex", MainAssetBundle.LoadAsset<Material>("cookie").GetTexture("_MainTex"));
            
            // The four icon colors repeat in pairs: the first and third are both (0.737, 0.537,
            // 0.306) and the second and fourth are both (0.482, 0.212, 0.114).
            var skinInfo = new Loadouts.SkinDefInfo
            {
                Icon = Loadouts.CreateSkinIcon(new Color(0.7372549f, 0.5372549f, 0.3058824f),
                new Color(0.4823529f, 0.2117647f, 0.1137255f),
                new Color(0.7372549f, 0.5372549f, 0.3058824f),
                new Color(0.4823529f, 0.2117647f, 0.1137255f)),

                Name = "Cookie",
                NameToken = "Cookie",
                RootObject = ModelObject,

                BaseSkins = new SkinDef[]
                {
                    MSC.skins[0]
                },

                UnlockableName = "",
                GameObjectActivations = new SkinDef.GameObjectActivation[]
                {

                },
                RendererInfos = new CharacterModel.RendererInfo[]
                {
                    new CharacterModel.RendererInfo
                    {
                        // Uses the same renderer indices, 2 and 3, as the sherbet skin, so both
                        // skins retexture the same parts of the Acrid model.
                        defaultMaterial = crocoMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[2]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = crocoMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[3]
                    }
                },
                MeshReplacements = new SkinDef.MeshReplacement[0],
                ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
            };

            // Registration follows the same three steps as every other method: create the SkinDef,
            // attach it, then copy the controller's skins into BodyCatalog.
            SkinDef skin = Loadouts.CreateNewSkinDef(skinInfo);
            Loadouts.AddSkinToCharacter(rootObject, skin);
            // Each method rereads the catalog field rather than caching it, so the array it gets
            // reflects the slots written by methods that ran earlier in the hook.
            SkinDef[][] skinDefArrays = Reflection.GetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins");
            skinDefArrays[(int)BodyCatalog.FindBodyIndex(rootObject)] = MSC.skins;
            Reflection.SetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins", skinDefArrays);

        }
        /// <summary>
        /// Third Acrid skin, built the same way with the sourcandy texture and an icon made from
        /// four of Unity's preset colors.
        /// </summary>
        private void AddSourCandyAcrid()
        {
            GameObject prefab = Resources.Load<GameObject>("prefabs/characterbodies/CrocoBody");
            SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(prefab);
            GameObject rootObject = survivorDef.bodyPrefab;
            // The same body prefab as the other Acrid methods, so this array holds the same
            // renderers in the same order as theirs.
            Renderer[] renderers = rootObject.GetComponentsInChildren<Renderer>(true);
            ModelSkinController MSC = rootObject.GetComponentInChildren<ModelSkinController>();
            GameObject ModelObject = MSC.gameObject;

            
            // Cloned again from CrocoBody's first default material, so this skin shares the shader
            // and settings of the other Acrid skins while keeping its own material instance.
            Material crocoMat = UnityEngine.Object.Instantiate<Material>(Resources.Load<GameObject>("Prefabs/CharacterBodies/CrocoBody").GetComponentInChildren<CharacterModel>().baseRendererInfos[0].defaultMaterial);
            crocoMat.SetColor("_Color", Color.white);
            crocoMat.SetTexture("_MainTex", MainAssetBundle.LoadAsset<Material>("sourcandy").GetTexture("_MainTex"));
            // The icon takes the preset colors magenta, yellow, blue and green, in that order.
            var skinInfo = new Loadouts.SkinDefInfo
            {
                Icon = Loadouts.CreateSkinIcon(Color.magenta, Color.yellow, Color.blue, Color.green),

                Name = "Sour Candy",
                NameToken = "Sour Candy",
                RootObject = ModelObject,

                BaseSkins = new SkinDef[]
                {
                    MSC.skins[0]
                },

                UnlockableName = "",
                GameObjectActivations = new SkinDef.GameObjectActivation[]
                {

                },
                RendererInfos = new CharacterModel.RendererInfo[]
                {
                    new CharacterModel.RendererInfo
                    {
                        // Renderers 2 and 3 again; since every Acrid method indexes the same
                        // positions, a model change that moves those renderers affects all four
                        // Acrid skins at once.
                        defaultMaterial = crocoMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[2]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = crocoMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[3]
                    }
                },
                MeshReplacements = new SkinDef.MeshReplacement[0],
                ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
            };

            SkinDef skin = Loadouts.CreateNewSkinDef(skinInfo);
            Loadouts.AddSkinToCharacter(rootObject, skin);
            SkinDef[][] skinDefArrays = Reflection.GetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins");
            // FindBodyIndex returns the same index in every Acrid method, so this slot is
            // rewritten by each of them, each time with the controller's skins array as it stands
            // at that point.
            skinDefArrays[(int)BodyCatalog.FindBodyIndex(rootObject)] = MSC.skins;
            Reflection.SetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins", skinDefArrays);

        }
        /// <summary>
        /// MulT skin that changes a mesh as well as a texture: it retextures renderers 4 and 5 and
        /// replaces the mesh on renderer 5 with one from the bundle. The model must hold at least
        /// six renderers, inactive ones included.
        /// </summary>
        private void AddSourGummyWormMulT()
        {
            // ToolbotBody is the key for both the survivor lookup and the catalog slot written at
            // the end of this method.
            GameObject prefab = Resources.Load<GameObject>("prefabs/characterbodies/ToolbotBody");
            SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(prefab);
            GameObject rootObject = survivorDef.bodyPrefab;
            Renderer[] renderers = rootObject.GetComponentsInChildren<Renderer>(true);
            ModelSkinController MSC = rootObject.GetComponentInChildren<ModelSkinController>();
            GameObject ModelObject = MSC.gameObject;

            // The clone here is made from the CrocoBody model's first default material, so this
            // skin takes that material's shader and settings, with the gummyworm texture placed on
            // top.
            Material MulTMat = UnityEngine.Object.Instantiate<Material>(Resources.Load<GameObject>("Prefabs/CharacterBodies/CrocoBody").GetComponentInChildren<CharacterModel>().baseRendererInfos[0].defaultMaterial);
            MulTMat.SetColor("_Color", Color.white);
            // gummyworm names a bundle material whose _MainTex becomes the clone's texture.
            MulTMat.SetTexture("_MainTex", MainAssetBundle.LoadAsset<Material>("gummyworm").GetTexture("_MainTex"));

            var skinInfo = new Loadouts.SkinDefInfo
            {
                Icon = Loadouts.CreateSkinIcon(Color.red, Color.green, Color.yellow, Color.magenta),

                Name = "Gummy Worm",
                NameToken = "Gummy Worm",
                RootObject = ModelObject,

                BaseSkins = new SkinDef[]
                {
                    MSC.skins[0]
                },

                UnlockableName = "",
                GameObjectActivations = new SkinDef.GameObjectActivation[]
                {

                },
                RendererInfos = new CharacterModel.RendererInfo[]
                {
                    new CharacterModel.RendererInfo
                    {
                        // Renderers 4 and 5 share the same material; the mesh replacement below
                        // also targets renderer 5, so that renderer receives both the new material
                        // and the new mesh.
                        defaultMaterial = MulTMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[4]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = MulTMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[5]
                    }
                },
                MeshReplacements = new SkinDef.MeshReplacement[]
                {
                    new SkinDef.MeshReplacement
                    {
                        // The bundle asset named mesh is loaded as a Mesh and tied to
                        // renderers[5], the same renderer object used by the second RendererInfo
                        // above.
                        mesh = MainAssetBundle.LoadAsset<Mesh>("mesh"),
                        renderer = renderers[5]
                    },
                },
                ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
            };

            SkinDef skin = Loadouts.CreateNewSkinDef(skinInfo);
            Loadouts.AddSkinToCharacter(rootObject, skin);
            // Same catalog refresh as the Acrid methods, here writing the ToolbotBody slot.
            SkinDef[][] skinDefArrays = Reflection.GetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins");
            skinDefArrays[(int)BodyCatalog.FindBodyIndex(rootObject)] = MSC.skins;
            Reflection.SetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins", skinDefArrays);

        }
        /// <summary>
        /// Second MulT skin. Unlike the gummy worm skin, it clones ToolbotBody's own first default
        /// material, and it builds the material before resolving the survivor; the two steps share
        /// no data, so their order does not matter.
        /// </summary>
        private void AddChocolateMulT()
        {
            GameObject prefab = Resources.Load<GameObject>("prefabs/characterbodies/ToolbotBody");

            // Taken from the ToolbotBody model, so this material keeps MulT's own shader and
            // settings; only the tint and the main texture change.
            Material chocMulTMat = UnityEngine.Object.Instantiate<Material>(Resources.Load<GameObject>("Prefabs/CharacterBodies/ToolbotBody").GetComponentInChildren<CharacterModel>().baseRendererInfos[0].defaultMaterial);
            chocMulTMat.SetColor("_Color", Color.white);
            // chocolate names a bundle material whose _MainTex replaces the cloned material's
            // texture.
            chocMulTMat.SetTexture("_MainTex", MainAssetBundle.LoadAsset<Material>("chocolate").GetTexture("_MainTex"));

            SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(prefab);
            GameObject rootObject = survivorDef.bodyPrefab;
            // The ToolbotBody renderer array again, indexed at 4 and 5 exactly like the gummy worm
            // skin, so both MulT skins cover the same renderers.
            Renderer[] renderers = rootObject.GetComponentsInChildren<Renderer>(true);
            ModelSkinController MSC = rootObject.GetComponentInChildren<ModelSkinController>();
            GameObject ModelObject = MSC.gameObject;

            // The icon alternates two browns: (0.65, 0.23, 0) in the first and third slots and
            // (0.4, 0.14, 0) in the second and fourth.
            var skinInfo = new Loadouts.SkinDefInfo
            {
                Icon = Loadouts.CreateSkinIcon(new Color(0.65f, 0.23f, 0.0f), new Color(0.4f, 0.14f, 0.0f), new Color(0.65f, 0.23f, 0.0f), new Color(0.4f, 0.14f, 0.0f)),

                Name = "Chocolate",
                NameToken = "Chocolate",
                RootObject = ModelObject,

                BaseSkins = new SkinDef[]
                {
                    MSC.skins[0]
                },

                UnlockableName = "",
                GameObjectActivations = new SkinDef.GameObjectActivation[]
                {

                },
                RendererInfos = new CharacterModel.RendererInfo[]
                {
                    new CharacterModel.RendererInfo
                    {
                        // One material covers both renderers, as in the gummy worm skin.
                        defaultMaterial = chocMulTMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[4]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = chocMulTMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[5]
                    }
                },
                MeshReplacements = new SkinDef.MeshReplacement[]
                {
                    new SkinDef.MeshReplacement
                    {
                        // chocolatemesh goes on the same renderer, index 5, that the gummy worm
                        // skin fills with its mesh asset; each SkinDef carries its own replacement
                        // for that renderer.
                        mesh = MainAssetBundle.LoadAsset<Mesh>("chocolatemesh"),
                        renderer = renderers[5]
                    },
                },
                ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
            };

            SkinDef skin = Loadouts.CreateNewSkinDef(skinInfo);
            Loadouts.AddSkinToCharacter(rootObject, skin);
            // Writes the ToolbotBody slot a second time, now with the skins array after both MulT
            // skins have been attached.
            SkinDef[][] skinDefArrays = Reflection.GetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins");
            skinDefArrays[(int)BodyCatalog.FindBodyIndex(rootObject)] = MSC.skins;
            Reflection.SetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins", skinDefArrays);


        }
        /// <summary>
        /// REX skin built from two materials cloned from the same TreebotBody base: cerealMat on
        /// renderers 0, 2 and 3 and rexMat on renderer 1. The model must hold at least four
        /// renderers.
        /// </summary>
        private void AddLuckyCharmsREX()
        {
            // TreebotBody is both the survivor key and the body whose catalog slot is refreshed at
            // the end.
            GameObject prefab = Resources.Load<GameObject>("prefabs/characterbodies/TreebotBody");
            SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(prefab);
            GameObject rootObject = survivorDef.bodyPrefab;
            Renderer[] renderers = rootObject.GetComponentsInChildren<Renderer>(true);
            ModelSkinController MSC = rootObject.GetComponentInChildren<ModelSkinController>();
            GameObject ModelObject = MSC.gameObject;

            // rexMat carries the luckycharms texture and is used on one renderer only.
            Material rexMat = UnityEngine.Object.Instantiate<Material>(Resources.Load<GameObject>("Prefabs/CharacterBodies/TreebotBody").GetComponentInChildren<CharacterModel>().baseRendererInfos[0].defaultMaterial);
            rexMat.SetColor("_Color", Color.white);
            rexMat.SetTexture("_MainTex", MainAssetBundle.LoadAsset<Material>("luckycharms").GetTexture("_MainTex"));

            // A second, independent clone is needed because a material holds a single _MainTex;
            // sharing one clone would leave every renderer with whichever texture was set last.
            Material cerealMat = UnityEngine.Object.Instantiate<Material>(Resources.Load<GameObject>("Prefabs/CharacterBodies/TreebotBody").GetComponentInChildren<CharacterModel>().baseRendererInfos[0].defaultMaterial);
            cerealMat.SetColor("_Color", Color.white);
            cerealMat.SetTexture("_MainTex", MainAssetBundle.LoadAsset<Material>("cereal").GetTexture("_MainTex"));

            // Same four preset icon colors, in the same order, as the gummy worm skin.
            var skinInfo = new Loadouts.SkinDefInfo
            {
                Icon = Loadouts.CreateSkinIcon(Color.red, Color.green, Color.yellow, Color.magenta),

                Name = "Lucky Charms",
                NameToken = "Lucky Charms",
                RootObject = ModelObject,

                BaseSkins = new SkinDef[]
                {
                    MSC.skins[0]
                },

                UnlockableName = "",
                GameObjectActivations = new SkinDef.GameObjectActivation[]
                {

                },
                RendererInfos = new CharacterModel.RendererInfo[]
                {
                    new CharacterModel.RendererInfo
                    {
                        // Renderer 1 is the only one given rexMat; the cereal texture covers
                        // indices 0, 2 and 3.
                        defaultMaterial = cerealMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[0]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = rexMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[1]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = cerealMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[2]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = cerealMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[3]
                    }
                },
                MeshReplacements = new SkinDef.MeshReplacement[0],
                ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
            };

            SkinDef skin = Loadouts.CreateNewSkinDef(skinInfo);
            Loadouts.AddSkinToCharacter(rootObject, skin);
            // Same catalog refresh as the other methods, for the TreebotBody slot.
            SkinDef[][] skinDefArrays = Reflection.GetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins");
            skinDefArrays[(int)BodyCatalog.FindBodyIndex(rootObject)] = MSC.skins;
            Reflection.SetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins", skinDefArrays);
        }
        /// <summary>
        /// Bandit skin that gives one material to eight renderers, indices 0 through 7, with the
        /// material cloned from CommandoBody's first default material.
        /// </summary>
        private void AddCottonCandyBandit()
        {

            // Bandit2Body keys the survivor lookup; the material below comes from a different
            // body.
            GameObject prefab = Resources.Load<GameObject>("prefabs/characterbodies/Bandit2Body");
            
            SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(prefab);
            GameObject rootObject = survivorDef.bodyPrefab;
            Renderer[] renderers = rootObject.GetComponentsInChildren<Renderer>(true);
            ModelSkinController MSC = rootObject.GetComponentInChildren<ModelSkinController>();
            GameObject ModelObject = MSC.gameObject;

            // The clone comes from the Commando model, so it carries Commando's shader and
            // settings; the texture then comes from the cottoncandy bundle material.
            Material commandoMat = UnityEngine.Object.Instantiate<Material>(Resources.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody").GetComponentInChildren<CharacterModel>().baseRendererInfos[0].defaultMaterial);
            commandoMat.SetColor("_Color", Color.white);
            commandoMat.SetTexture("_MainTex", MainAssetBundle.LoadAsset<Material>("cottoncandy").GetTexture("_MainTex"));
            // _EmPower is set to 0 on the clone so whatever emission power the Commando material
            // had is not kept for this skin.
            commandoMat.SetFloat("_EmPower", 0f);

            // The icon alternates two colors: (0.5, 1, 1) in the first and third slots and (1,
            // 0.5, 1) in the second and fourth.
            var skinInfo = new Loadouts.SkinDefInfo
            {
                Icon = Loadouts.CreateSkinIcon(new Color(0.5f, 1f, 1f), new Color(1f, 0.5f, 1f), new Color(0.5f, 1f, 1f), new Color(1f, 0.5f, 1f)),

                Name = "Cotton Candy",
                NameToken = "Cotton Candy",
                RootObject = ModelObject,

                BaseSkins = new SkinDef[]
                {
                    MSC.skins[0]
                },

                UnlockableName = "",
                GameObjectActivations = new SkinDef.GameObjectActivation[]
                {

                },
                RendererInfos = new CharacterModel.RendererInfo[]
                {
                    new CharacterModel.RendererInfo
                    {
                        // Every entry uses the same material, and indices run from 0 to 7 without
                        // gaps, so the model needs at least eight renderers, inactive ones
                        // included.
                        defaultMaterial = commandoMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[0]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = commandoMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[1]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = commandoMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[2]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = commandoMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[3]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = commandoMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[4]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = commandoMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[5]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = commandoMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[6]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = commandoMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[7]
                    }
                },
                MeshReplacements = new SkinDef.MeshReplacement[0],
                ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
            };

            SkinDef skin = Loadouts.CreateNewSkinDef(skinInfo);
            Loadouts.AddSkinToCharacter(rootObject, skin);
            // Same catalog refresh as the other methods, for the Bandit2Body slot.
            SkinDef[][] skinDefArrays = Reflection.GetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins");
            skinDefArrays[(int)BodyCatalog.FindBodyIndex(rootObject)] = MSC.skins;
            Reflection.SetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins", skinDefArrays);

        }
        /// <summary>
        /// Huntress skin on renderers 1, 10 and 11, using the same Commando-based material set-up
        /// as the Bandit skin, but with the gummybear texture.
        /// </summary>
        private void AddGummyBearHuntress()
        {

            GameObject prefab = Resources.Load<GameObject>("prefabs/characterbodies/HuntressBody");

            SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(prefab);
            GameObject rootObject = survivorDef.bodyPrefab;
            // Index 11 is the highest used below, so this array must hold at least twelve
            // renderers; inactive ones count because of the true argument.
            Renderer[] renderers = rootObject.GetComponentsInChildren<Renderer>(true);
            ModelSkinController MSC = rootObject.GetComponentInChildren<ModelSkinController>();
            GameObject ModelObject = MSC.gameObject;

            // Cloned from the Commando model again; like the Bandit skin, this Huntress skin takes
            // Commando's shader rather than one from HuntressBody.
            Material commandoMat = UnityEngine.Object.Instantiate<Material>(Resources.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody").GetComponentInChildren<CharacterModel>().baseRendererInfos[0].defaultMaterial);
            commandoMat.SetColor("_Color", Color.white);
            commandoMat.SetTexture("_MainTex", MainAssetBundle.LoadAsset<Material>("gummybear").GetTexture("_MainTex"));
            // Zeroes the emission power on the clone, as the Bandit skin does.
            commandoMat.SetFloat("_EmPower", 0f);

            var skinInfo = new Loadouts.SkinDefInfo
            {
                Icon = Loadouts.CreateSkinIcon(Color.red, Color.green, Color.yellow, Color.magenta),

                Name = "Gummy Bear",
                NameToken = "Gummy Bear",
                RootObject = ModelObject,

                BaseSkins = new SkinDef[]
                {
                    MSC.skins[0]
                },

                UnlockableName = "",
                GameObjectActivations = new SkinDef.GameObjectActivation[]
                {

                },
                RendererInfos = new CharacterModel.RendererInfo[]
                {
                    new CharacterModel.RendererInfo
                    {
                        // Only indices 1, 10 and 11 are listed; renderers 0 and 2 to 9 do not
                        // receive this material.
                        defaultMaterial = commandoMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[1]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = commandoMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[10]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = commandoMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[11]
                    }
                },
                MeshReplacements = new SkinDef.MeshReplacement[0],
                ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
            };

            SkinDef skin = Loadouts.CreateNewSkinDef(skinInfo);
            Loadouts.AddSkinToCharacter(rootObject, skin);
            // Same catalog refresh as the other methods, for the HuntressBody slot.
            SkinDef[][] skinDefArrays = Reflection.GetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins");
            skinDefArrays[(int)BodyCatalog.FindBodyIndex(rootObject)] = MSC.skins;
            Reflection.SetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins", skinDefArrays);
        }
        /// <summary>
        /// Builds two linked skins: one for the Engineer's turret body and one for the Engineer,
        /// which names the turret skin as a minion skin. The turret skin has to exist first because
        /// the Engineer's MinionSkinReplacements holds a reference to it, and the turret's
        /// BodyCatalog slot is refreshed separately before the Engineer's.
        /// </summary>
        private void AddNapolitanEngineer()
        {
            // The Engineer prefab is used only as the key for the survivor lookup further down.
            GameObject EngiObject = Resources.Load<GameObject>("prefabs/characterbodies/EngiBody");
            // The turret prefab is edited directly rather than through SurvivorCatalog; its
            // renderers, skin controller and catalog slot all come from this object.
            GameObject DPSTurretObject = Resources.Load<GameObject>("prefabs/characterbodies/EngiTurretBody");
            GameObject TankTurretObject = Resources.Load<GameObject>("prefabs/characterbodies/EngiWalkerTurretBody");

            // One material, cloned from the Commando model, serves both the turret and the
            // Engineer.
            Material napolitan = UnityEngine.Object.Instantiate<Material>(Resources.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody").GetComponentInChildren<CharacterModel>().baseRendererInfos[0].defaultMaterial);
            napolitan.SetColor("_Color", Color.white);
            napolitan.SetTexture("_MainTex", MainAssetBundle.LoadAsset<Material>("napolitan").GetTexture("_MainTex"));
            // The emission texture slot receives the same napolitan main texture, so emission
            // reads the color texture instead of a separate emission map.
            napolitan.SetTexture("_EmTex", MainAssetBundle.LoadAsset<Material>("napolitan").GetTexture("_MainTex"));
            // Turret renderers come from the turret prefab, and only the first one is retextured
            // below.
            Renderer[] turretrenderers = DPSTurretObject.GetComponentsInChildren<Renderer>(true);
            ModelSkinController turretModelSkinController = DPSTurretObject.GetComponentInChildren<ModelSkinController>();
            

            // The turret skin reuses the brown icon colors of the chocolate skin and is layered on
            // the turret's own first skin.
            var TurretSkinInfo = new Loadouts.SkinDefInfo
            {
                Icon = Loadouts.CreateSkinIcon(new Color(0.65f, 0.23f, 0.0f), new Color(0.4f, 0.14f, 0.0f), new Color(0.65f, 0.23f, 0.0f), new Color(0.4f, 0.14f, 0.0f)),

                Name = "Chocolateturret",
                NameToken = "Chocolateturret",
                RootObject = turretModelSkinController.gameObject,

                BaseSkins = new SkinDef[]
                {
                    turretModelSkinController.skins[0]
                },

                UnlockableName = "",
                GameObjectActivations = new SkinDef.GameObjectActivation[]
                {

                },
                RendererInfos = new CharacterModel.RendererInfo[]
                {
                    new CharacterModel.RendererInfo
                    {
                        // The turret skin lists a single renderer, index 0, so the turret model
                        // needs only one renderer.
                        defaultMaterial = napolitan,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = turretrenderers[0]
                    }
                },
                MeshReplacements = new SkinDef.MeshReplacement[0],
                ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
            };

            // Created and attached before the Engineer skin because the Engineer's description
            // refers to this SkinDef.
            SkinDef Turretskin = Loadouts.CreateNewSkinDef(TurretSkinInfo);
            Loadouts.AddSkinToCharacter(DPSTurretObject, Turretskin);
            // The turret has its own BodyCatalog slot, found from DPSTurretObject, so it is
            // refreshed on its own.
            SkinDef[][] turretSkinDefArrays = Reflection.GetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins");
            turretSkinDefArrays[(int)BodyCatalog.FindBodyIndex(DPSTurretObject)] = turretModelSkinController.skins;
            Reflection.SetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins", turretSkinDefArrays);

            SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(EngiObject);
            GameObject rootObject = survivorDef.bodyPrefab;
            // Engineer renderers are read from the catalog's bodyPrefab; index 4 is the only one
            // used below, so at least five must exist.
            Renderer[] renderers = rootObject.GetComponentsInChildren<Renderer>(true);
            ModelSkinController MSC = rootObject.GetComponentInChildren<ModelSkinController>();
            GameObject ModelObject = MSC.gameObject;

            

            // The icon uses (1, 0.7, 1) twice, then (0.65, 0.23, 0) and (0.9, 1, 0.4).
            var skinInfo = new Loadouts.SkinDefInfo
            {
                Icon = Loadouts.CreateSkinIcon(new Color(1f, 0.7f, 1f), new Color(1f, 0.7f, 1f), new Color(0.65f, 0.23f, 0.0f), new Color(0.9f, 1f, 0.4f)),

                Name = "Neapolitan",
                NameToken = "Neapolitan",
                RootObject = ModelObject,

                BaseSkins = new SkinDef[]
                {
                    MSC.skins[0]
                },

                UnlockableName = "",
                GameObjectActivations = new SkinDef.GameObjectActivation[]
                {

                },
                RendererInfos = new CharacterModel.RendererInfo[]
                {
                    new CharacterModel.RendererInfo
                    {
                        // Only renderer 4 of the Engineer model is retextured, and the mesh
                        // replacement below targets the same renderer, so it receives both the
                        // material and the engimesh mesh.
                        defaultMaterial = napolitan,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[4]
                    }
                },
                MeshReplacements = new SkinDef.MeshReplacement[]
                {
                    new SkinDef.MeshReplacement
                    {
                        // engimesh is looked up by name in the bundle and tied to the same
                        // renderer object as the RendererInfo above.
                        mesh = MainAssetBundle.LoadAsset<Mesh>("engimesh"),
                        renderer = renderers[4]
                    },
                },
                ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                MinionSkinReplacements = new SkinDef.MinionSkinReplacement[1]
                {
                    new SkinDef.MinionSkinReplacement
                    {
                        // Links the turret body prefab to Turretskin, so turrets of that body
                        // spawned by an Engineer wearing this skin take the turret skin.
                        minionBodyPrefab = DPSTurretObject,
                        minionSkin = Turretskin
                    }
                }
            };

            SkinDef skin = Loadouts.CreateNewSkinDef(skinInfo);
            Loadouts.AddSkinToCharacter(rootObject, skin);
            // The Engineer slot is written last, into the same outer array whose turret slot was
            // updated above.
            SkinDef[][] skinDefArrays = Reflection.GetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins");
            skinDefArrays[(int)BodyCatalog.FindBodyIndex(rootObject)] = MSC.skins;
            Reflection.SetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins", skinDefArrays);

        }
        /// <summary>
        /// Merc skin on renderers 3 and 4, with a material cloned from MercBody's own first default
        /// material.
        /// </summary>
        private void AddMochiMerc()
        {
            GameObject prefab = Resources.Load<GameObject>("prefabs/characterbodies/MercBody");
            
            SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(prefab);
            GameObject rootObject = survivorDef.bodyPrefab;
            // Indices 3 and 4 are used below, so the Merc model needs at least five renderers,
            // inactive ones included.
            Renderer[] renderers = rootObject.GetComponentsInChildren<Renderer>(true);
            ModelSkinController MSC = rootObject.GetComponentInChildren<ModelSkinController>();
            GameObject ModelObject = MSC.gameObject;

            // Cloning from MercBody keeps Merc's own shader and settings; only the tint and main
            // texture change.
            Material mercMat = UnityEngine.Object.Instantiate<Material>(Resources.Load<GameObject>("Prefabs/CharacterBodies/MercBody").GetComponentInChildren<CharacterModel>().baseRendererInfos[0].defaultMaterial);
            mercMat.SetColor("_Color", Color.white);
            mercMat.SetTexture("_MainTex", MainAssetBundle.LoadAsset<Material>("mochi").GetTexture("_MainTex"));

            // Same four icon colors as the sherbet Acrid skin.
            var skinInfo = new Loadouts.SkinDefInfo
            {
                Icon = Loadouts.CreateSkinIcon(new Color(0.5f, 1f, 0.9f), new Color(1f, 0.7f, 1f), new Color(0.6f, 1f, 0.7f), new Color(0.9f, 1f, 0.4f)),

                Name = "Mochi",
                NameToken = "Mochi",
                RootObject = ModelObject,

                BaseSkins = new SkinDef[]
                {
                    MSC.skins[0]
                },

                UnlockableName = "",
                GameObjectActivations = new SkinDef.GameObjectActivation[]
                {

                },
                RendererInfos = new CharacterModel.RendererInfo[]
                {
                    new CharacterModel.RendererInfo
                    {
                        // One material covers both renderers.
                        defaultMaterial = mercMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[3]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = mercMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[4]
                    }
                },
                MeshReplacements = new SkinDef.MeshReplacement[0],
                ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
            };

            SkinDef skin = Loadouts.CreateNewSkinDef(skinInfo);
            Loadouts.AddSkinToCharacter(rootObject, skin);
            // Same catalog refresh as the other methods, for the MercBody slot.
            SkinDef[][] skinDefArrays = Reflection.GetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins");
            skinDefArrays[(int)BodyCatalog.FindBodyIndex(rootObject)] = MSC.skins;
            Reflection.SetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins", skinDefArrays);


        }
        /// <summary>
        /// Commando skin that adds emission and a mesh swap: renderers 0, 3 and 6 get the material,
        /// and renderer 6 also gets the loopscommando mesh.
        /// </summary>
        private void AddLoopsCommando()
        {
            GameObject prefab = Resources.Load<GameObject>("prefabs/characterbodies/CommandoBody");

            SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(prefab);
            GameObject rootObject = survivorDef.bodyPrefab;
            Renderer[] renderers = rootObject.GetComponentsInChildren<Renderer>(true);
            ModelSkinController MSC = rootObject.GetComponentInChildren<ModelSkinController>();
            GameObject ModelObject = MSC.gameObject;

            // Cloned from CommandoBody, the same source as the Bandit and Huntress materials, but
            // this clone is configured for emission instead of having it zeroed.
            Material commandoMat = UnityEngine.Object.Instantiate<Material>(Resources.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody").GetComponentInChildren<CharacterModel>().baseRendererInfos[0].defaultMaterial);
            commandoMat.SetColor("_Color", Color.white);
            commandoMat.SetTexture("_MainTex", MainAssetBundle.LoadAsset<Material>("loops").GetTexture("_MainTex"));
            // Sets an emission color of (0.1, 1, 0.9) and an emission power of 1.2 on the clone.
            commandoMat.SetColor("_EmColor", new Color(0.1f, 1f, 0.9f));
            commandoMat.SetFloat("_EmPower", 1.2f);
            // The emission texture comes from the loops material's _EmissionMap, a different
            // property from the _MainTex used for the color texture two lines above.
            commandoMat.SetTexture("_EmTex", MainAssetBundle.LoadAsset<Material>("loops").GetTexture("_EmissionMap"));

            // Same four preset icon colors as the gummy worm skin.
            var skinInfo = new Loadouts.SkinDefInfo
            {
                Icon = Loadouts.CreateSkinIcon(Color.red, Color.green, Color.yellow, Color.magenta),

                Name = "Fruit Loops",
                NameToken = "Fruit Loops",
                RootObject = ModelObject,

                BaseSkins = new SkinDef[]
                {
                    MSC.skins[0]
                },

                UnlockableName = "",
                GameObjectActivations = new SkinDef.GameObjectActivation[]
                {

                },
                RendererInfos = new CharacterModel.RendererInfo[]
                {
                    new CharacterModel.RendererInfo
                    {
                        // Indices 0, 3 and 6 are used; the highest, 6, means the model needs at
                        // least seven renderers.
                        defaultMaterial = commandoMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[0]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = commandoMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[3]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = commandoMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[6]
                    }
                },
                MeshReplacements = new SkinDef.MeshReplacement[]
                {
                    new SkinDef.MeshReplacement
                    {
                        // The replacement targets renderer 6, the same renderer as the third
                        // RendererInfo, so that part gets both the new mesh and the new material.
                        mesh = MainAssetBundle.LoadAsset<Mesh>("loopscommando"),
                        renderer = renderers[6]
                    },
                },
                ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
            };

            SkinDef skin = Loadouts.CreateNewSkinDef(skinInfo);
            Loadouts.AddSkinToCharacter(rootObject, skin);
            // Same catalog refresh as the other methods, for the CommandoBody slot.
            SkinDef[][] skinDefArrays = Reflection.GetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins");
            skinDefArrays[(int)BodyCatalog.FindBodyIndex(rootObject)] = MSC.skins;
            Reflection.SetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins", skinDefArrays);
        }
        /// <summary>
        /// Fourth Acrid skin, repeating the sherbet steps with the pebbles texture and the same
        /// icon colors.
        /// </summary>
        private void AddPebblesAcrid()
        {
            GameObject prefab = Resources.Load<GameObject>("prefabs/characterbodies/CrocoBody");
            SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(prefab);
            GameObject rootObject = survivorDef.bodyPrefab;
            // The same renderer array the other Acrid methods use, indexed at 2 and 3 again below.
            Renderer[] renderers = rootObject.GetComponentsInChildren<Renderer>(true);
            ModelSkinController MSC = rootObject.GetComponentInChildren<ModelSkinController>();
            GameObject ModelObject = MSC.gameObject;

            // Another independent clone, so the pebbles texture does not touch the three earlier
            // Acrid materials.
            Material crocoMat = UnityEngine.Object.Instantiate<Material>(Resources.Load<GameObject>("Prefabs/CharacterBodies/CrocoBody").GetComponentInChildren<CharacterModel>().baseRendererInfos[0].defaultMaterial);
            crocoMat.SetColor("_Color", Color.white);
            // pebbles names the bundle material whose _MainTex is copied.
            crocoMat.SetTexture("_MainTex", MainAssetBundle.LoadAsset<Material>("pebbles").GetTexture("_MainTex"));

            var skinInfo = new Loadouts.SkinDefInfo
            {
                Icon = Loadouts.CreateSkinIcon(new Color(0.5f, 1f, 0.9f), new Color(1f, 0.7f, 1f), new Color(0.6f, 1f, 0.7f), new Color(0.9f, 1f, 0.4f)),

                Name = "Fruity Pebbles",
                NameToken = "Fruity Pebbles",
                RootObject = ModelObject,

                BaseSkins = new SkinDef[]
                {
                    MSC.skins[0]
                },

                UnlockableName = "",
                GameObjectActivations = new SkinDef.GameObjectActivation[]
                {

                },
                RendererInfos = new CharacterModel.RendererInfo[]
                {
                    new CharacterModel.RendererInfo
                    {
                        // Same renderer pair, 2 and 3, as the other Acrid skins.
                        defaultMaterial = crocoMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[2]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = crocoMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[3]
                    }
                },
                MeshReplacements = new SkinDef.MeshReplacement[0],
                ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
            };

            SkinDef skin = Loadouts.CreateNewSkinDef(skinInfo);
            Loadouts.AddSkinToCharacter(rootObject, skin);
            // The final write to the Acrid slot, after all four Acrid skins have been attached.
            SkinDef[][] skinDefArrays = Reflection.GetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins");
            skinDefArrays[(int)BodyCatalog.FindBodyIndex(rootObject)] = MSC.skins;
            Reflection.SetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins", skinDefArrays);

        }
        /// <summary>
        /// Captain skin that gives one material, cloned from CaptainBody's first default material
        /// and given the crunch texture, to renderers 0 through 6.
        /// </summary>
        private void AddCrunchCap()
        {
            GameObject prefab = Resources.Load<GameObject>("prefabs/characterbodies/CaptainBody");
            SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(prefab);
            GameObject rootObject = survivorDef.bodyPrefab;
            // Indices 0 to 6 are used below, so this array must hold at least seven renderers,
            // inactive ones included.
            Renderer[] renderers = rootObject.GetComponentsInChildren<Renderer>(true);
            ModelSkinController MSC = rootObject.GetComponentInChildren<ModelSkinController>();
            GameObject ModelObject = MSC.gameObject;

            // captainMat is the material every RendererInfo below uses.
            Material captainMat = UnityEngine.Object.Instantiate<Material>(Resources.Load<GameObject>("Prefabs/CharacterBodies/CaptainBody").GetComponentInChildren<CharacterModel>().baseRendererInfos[0].defaultMaterial);
            captainMat.SetColor("_Color", Color.white);
            captainMat.SetTexture("_MainTex", MainAssetBundle.LoadAsset<Material>("crunch").GetTexture("_MainTex"));

            Material cerealMat = UnityEngine.Object.Instantiate<Material>(Resources.Load<GameObject>("Prefabs/CharacterBodies/CaptainBody").GetComponentInChildren<CharacterModel>().baseRendererInfos[0].defaultMaterial);
            cerealMat.SetColor("_Color", Color.white);
            cerealMat.SetTexture("_MainTex", MainAssetBundle.LoadAsset<Material>("cereal").GetTexture("_MainTex"));

            // Same four preset icon colors as the gummy worm skin.
            var skinInfo = new Loadouts.SkinDefInfo
            {
                Icon = Loadouts.CreateSkinIcon(Color.red, Color.green, Color.yellow, Color.magenta),

                Name = "Cap'n Crunch",
                NameToken = "Cap'n Crunch",
                RootObject = ModelObject,

                BaseSkins = new SkinDef[]
                {
                    MSC.skins[0]
                },

                UnlockableName = "",
                GameObjectActivations = new SkinDef.GameObjectActivation[]
                {

                },
                RendererInfos = new CharacterModel.RendererInfo[]
                {
                    new CharacterModel.RendererInfo
                    {
                        // Seven entries, indices 0 to 6 without gaps, all using captainMat.
                        defaultMaterial = captainMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[0]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = captainMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[1]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = captainMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[2]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = captainMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[3]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = captainMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[4]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = captainMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[5]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = captainMat,
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[6]
                    }
                },
                MeshReplacements = new SkinDef.MeshReplacement[0],
                ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
            };

            SkinDef skin = Loadouts.CreateNewSkinDef(skinInfo);
            Loadouts.AddSkinToCharacter(rootObject, skin);
            // The last catalog refresh of the hook, writing the CaptainBody slot after its skin
            // has been attached.
            SkinDef[][] skinDefArrays = Reflection.GetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins");
            skinDefArrays[(int)BodyCatalog.FindBodyIndex(rootObject)] = MSC.skins;
            Reflection.SetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins", skinDefArrays);

        }
    }
}
