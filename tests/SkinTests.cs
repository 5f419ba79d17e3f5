/*
 * Starts the game once through a shared fixture and checks what the plugin leaves behind: the
 * skins each body's loadout lists, the bundle textures and meshes those skins use, the turret skin
 * that Neapolitan hands on, the bodies' untouched base materials and the four-coloured icon. Game
 * adds the plugin, then runs BodyCatalog.Init and SurvivorCatalog.Init. The tests read the static
 * state this start leaves, and none of them resets it.
 */
using System.Linq;
using RoR2;
using SweetsSkinPack;
using UnityEngine;
using Xunit;

namespace SweetsSkinPack.Tests
{
    // The hooks, catalogs and MainAssetBundle are static: the game starts once, as the example starts it.
    public class Game
    {
        /// <summary>
        /// Order matters: the plugin goes first so that a hook it adds to
        /// On.RoR2.SurvivorCatalog.Init is in place, and BodyCatalog.Init must run before
        /// SurvivorCatalog.Init because the survivor init loads its bodies from the Resources paths
        /// that BodyCatalog.Init fills.
        /// </summary>
        public Game()
        {
            new GameObject("BepInEx_Manager").AddComponent<SinnamonAcridIceCream>();
            BodyCatalog.Init();
            SurvivorCatalog.Init();
        }

        public static GameObject Body(string bodyName)
        {
            return Resources.Load<GameObject>("Prefabs/CharacterBodies/" + bodyName);
        }

        public static SkinDef[] Skins(string bodyName)
        {
            // Reads the skins from BodyCatalog rather than from the body's ModelSkinController, so
            // a skin shows up here only if the catalog's list was updated too.
            return BodyCatalog.GetBodySkins(BodyCatalog.FindBodyIndex(Body(bodyName)));
        }
    }

    public class SkinTests : IClassFixture<Game>
    {
        public SkinTests(Game game)
        {
        }

        [Fact]
        public void AwakeLoadsTheEmbeddedBundleOnce()
        {
            AssetBundle bundle = SinnamonAcridIceCream.MainAssetBundle;
            Assert.NotNull(bundle.LoadAsset<Material>("mat"));
            Assert.NotNull(bundle.LoadAsset<Mesh>("loopscommando"));

            // A second plugin component must leave MainAssetBundle as the same object, not a
            // freshly loaded bundle.
            new GameObject("BepInEx_Manager").AddComponent<SinnamonAcridIceCream>();
            Assert.Same(bundle, SinnamonAcridIceCream.MainAssetBundle);
        }

        // renderers: "index:bundle texture" for each renderer info; meshes: "index:bundle mesh".
        [Theory]
        [InlineData("CrocoBody", "Rainbow Sherbet", "2:mat_MainTex 3:mat_MainTex", "")]
        [InlineData("CrocoBody", "Cookie", "2:cookie_MainTex 3:cookie_MainTex", "")]
        [InlineData("CrocoBody", "Sour Candy", "2:sourcandy_MainTex 3:sourcandy_MainTex", "")]
        [InlineData("CrocoBody", "Fruity Pebbles", "2:pebbles_MainTex 3:pebbles_MainTex", "")]
        [InlineData("ToolbotBody", "Gummy Worm", "4:gummyworm_MainTex 5:gummyworm_MainTex", "5:mesh")]
        [InlineData("ToolbotBody", "Chocolate", "4:chocolate_MainTex 5:chocolate_MainTex", "5:chocolatemesh")]
        [InlineData("TreebotBody", "Lucky Charms", "0:cereal_MainTex 1:luckycharms_MainTex 2:cereal_MainTex 3:cereal_MainTex", "")]
        [InlineData("Bandit2Body", "Cotton Candy", "0:cottoncandy_MainTex 1:cottoncandy_MainTex 2:cottoncandy_MainTex 3:cottoncandy_MainTex 4:cottoncandy_MainTex 5:cottoncandy_MainTex 6:cottoncandy_MainTex 7:cottoncandy_MainTex", "")]
        [InlineData("HuntressBody", "Gummy Bear", "1:gummybear_MainTex 10:gummybear_MainTex 11:gummybear_MainTex", "")]
        [InlineData("EngiBody", "Neapolitan", "4:napolitan_MainTex", "4:engimesh")]
        [InlineData("MercBody", "Mochi", "3:mochi_MainTex 4:mochi_MainTex", "")]
        [InlineData("CommandoBody", "Fruit Loops", "0:loops_MainTex 3:loops_MainTex 6:loops_MainTex", "6:loopscommando")]
        [InlineData("CaptainBody", "Cap'n Crunch", "0:crunch_MainTex 1:crunch_MainTex 2:crunch_MainTex 3:crunch_MainTex 4:crunch_MainTex 5:crunch_MainTex 6:crunch_MainTex", "")]
        public void TheLoadoutListsTheSkinWithItsBundleAssets(string bodyName, string nameToken, string renderers, string meshes)
        {
            // Assert.Single fails if the skin was added twice or not at all.
            SkinDef[] skins = Game.Skins(bodyName);
            SkinDef skin = Assert.Single(skins, listed => listed.nameToken == nameToken);
            // Indexes in the expected strings are positions in this child order, inactive
            // renderers included; CommandoBody has seven renderers (0 to 6), so 6:loopscommando
            // means its last renderer gets the loopscommando mesh.
            Renderer[] bodyRenderers = Game.Body(bodyName).GetComponentsInChildren<Renderer>(true);

            // The skin's only base skin must be the body's default, which AddSkinToCharacter keeps
            // first.
            Assert.Same(skins[0], skin.baseSkins.Single());
            Assert.NotNull(skin.icon);
            Assert.Equal(renderers, string.Join(" ", skin.rendererInfos.Select(info => System.Array.IndexOf(bodyRenderers, info.renderer) + ":" + info.defaultMaterial.GetTexture("_MainTex").name)));
            // An empty expected string means the skin has no mesh replacements.
            Assert.Equal(meshes, string.Join(" ", skin.meshReplacements.Select(replacement => System.Array.IndexOf(bodyRenderers, replacement.renderer) + ":" + replacement.mesh.name)));
        }

        [Fact]
        public void NeapolitanHandsTheTurretItsChocolateSkin()
        {
            // Relies on Neapolitan being the last skin added to EngiBody.
            SkinDef neapolitan = Game.Skins("EngiBody").Last();
            SkinDef[] turretSkins = Game.Body("EngiTurretBody").GetComponentInChildren<ModelSkinController>().skins;

            SkinDef.MinionSkinReplacement minion = Assert.Single(neapolitan.minionSkinReplacements);
            Assert.Same(Game.Body("EngiTurretBody"), minion.minionBodyPrefab);
            Assert.Same(turretSkins.Last(), minion.minionSkin);
            Assert.Equal("Chocolateturret", minion.minionSkin.nameToken);
            // The minion skin's root is the turret model, which is the child holding the
            // ModelSkinController, not the turret body itself.
            Assert.Same(Game.Body("EngiTurretBody").GetComponentInChildren<ModelSkinController>().gameObject, minion.minionSkin.rootObject);
            // AddSkinToCharacter gives the controller a new array, while BodyCatalog keeps the
            // array it read in its Init, so this holds only if the catalog's entry was replaced as
            // well.
            Assert.Same(turretSkins, Game.Skins("EngiTurretBody"));
            Assert.Equal("napolitan_MainTex", minion.minionSkin.rendererInfos.Single().defaultMaterial.GetTexture("_MainTex").name);
        }

        [Fact]
        public void EachAddedSkinKeepsTheSkinsBeforeIt()
        {
            // Default comes from MakeBody, and the four skins follow in the order they were added
            // because AddSkinToCharacter appends.
            Assert.Equal(new[] { "Default", "Rainbow Sherbet", "Cookie", "Sour Candy", "Fruity Pebbles" }, Game.Skins("CrocoBody").Select(skin => skin.nameToken));
            // This is the same check as for the turret: the controller's array and the catalog's
            // must be one object.
            Assert.Same(Game.Body("CrocoBody").GetComponentInChildren<ModelSkinController>().skins, Game.Skins("CrocoBody"));
        }

        [Fact]
        public void SkinMaterialsAreCopiesThatLeaveTheBodiesOwnAsTheyWere()
        {
            foreach (string bodyName in new[] { "CrocoBody", "ToolbotBody", "TreebotBody", "CommandoBody", "MercBody", "CaptainBody" })
            {
                Material baseMaterial = Game.Body(bodyName).GetComponentInChildren<CharacterModel>().baseRendererInfos[0].defaultMaterial;
                // If a skin had changed the texture on the body's own material instead of on a
                // copy, this name would no longer be tex plus the body name.
                Assert.Equal("tex" + bodyName, baseMaterial.GetTexture("_MainTex").name);
            }
        }

        [Fact]
        public void TheIconShowsTheSkinsFourColours()
        {
            // Index 1 is the first skin added to CrocoBody, Rainbow Sherbet.
            Texture2D icon = Game.Skins("CrocoBody")[1].icon.texture;

            // In CreateSkinIcon, (64,120) has 120 >= 64 and 120 >= 127-64, which gives top.
            // (120,64) fails y >= x but passes 64 >= 7, which gives right. (64,7) fails both,
            // which gives bottom. (7,64) passes only y >= x, which gives left.
            Assert.Equal(new Color(0.5f, 1f, 0.9f), icon.GetPixel(64, 120));
            Assert.Equal(new Color(1f, 0.7f, 1f), icon.GetPixel(120, 64));
            Assert.Equal(new Color(0.6f, 1f, 0.7f), icon.GetPixel(64, 7));
            Assert.Equal(new Color(0.9f, 1f, 0.4f), icon.GetPixel(7, 64));
        }
    }
}
