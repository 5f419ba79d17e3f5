// Does BepInEx's and the game's part: loads the plug-in, starts the catalogs, then prints what each
// survivor's loadout would list.
using System;
using System.Reflection;
using BepInEx;
using RoR2;
using SweetsSkinPack;
using UnityEngine;

// Reads the plug-in's name and version from its BepInPlugin attribute and adds it to a new
// GameObject, whose AddComponent runs Awake at once, before either catalog is initialised. Each
// survivor's body prefab then gives a body index, whose skins are printed by name token with their
// textures, mesh swaps and minion skins.
BepInPlugin plugin = typeof(SinnamonAcridIceCream).GetCustomAttribute<BepInPlugin>();
Console.WriteLine($"Loading [{plugin.Name} {plugin.Version}]");
new GameObject("BepInEx_Manager").AddComponent<SinnamonAcridIceCream>();

BodyCatalog.Init();
SurvivorCatalog.Init();

foreach (SurvivorDef survivorDef in SurvivorCatalog.allSurvivorDefs)
{
    Console.WriteLine(survivorDef.bodyPrefab.name);
    foreach (SkinDef skin in BodyCatalog.GetBodySkins(BodyCatalog.FindBodyIndex(survivorDef.bodyPrefab)))
    {
        Console.WriteLine($"  {skin.nameToken}");
        // A skin without renderer infos is printed by name only; its mesh and minion lists are
        // skipped too.
        if (skin.rendererInfos == null)
        {
            continue;
        }
        foreach (CharacterModel.RendererInfo info in skin.rendererInfos)
        {
            Console.WriteLine($"    renderer {info.renderer.name}: {info.defaultMaterial.GetTexture("_MainTex").name}");
        }
        foreach (SkinDef.MeshReplacement replacement in skin.meshReplacements)
        {
            Console.WriteLine($"    mesh {replacement.renderer.name}: {replacement.mesh.name}");
        }
        foreach (SkinDef.MinionSkinReplacement replacement in skin.minionSkinReplacements)
        {
            Console.WriteLine($"    minion {replacement.minionBodyPrefab.name}: {replacement.minionSkin.nameToken}");
        }
    }
}
