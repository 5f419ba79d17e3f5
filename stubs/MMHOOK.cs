// Stand-in for MMHOOK, the hooks generated for Risk of Rain 2's methods (not served by any registry here):
// a hook added to Init wraps RoR2.SurvivorCatalog.Init, and the game's own init runs when the hook calls orig().
using System.Collections.Generic;

namespace On.RoR2
{
    public static class SurvivorCatalog
    {
        public delegate void orig_Init();

        public delegate void hook_Init(orig_Init orig);

        private static readonly List<hook_Init> hooks = new List<hook_Init>();

        public static event hook_Init Init
        {
            add { hooks.Add(value); }
            remove { hooks.Remove(value); }
        }

        // The hook added last runs first, each handed the rest of the chain as orig.
        internal static void Run(orig_Init original)
        {
            orig_Init call = original;
            foreach (hook_Init hook in hooks)
            {
                orig_Init inner = call;
                call = () => hook(inner);
            }
            call();
        }
    }
}
