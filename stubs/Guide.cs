// Stand-in for the XNA store's trial check (Microsoft.Xna.Framework.GamerServices.Guide), which
// MonoGame does not have. It always answers that the game is the unpaid trial; only a test's own
// call may set the full version.
namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        public static bool IsTrialMode { get; internal set; } = true;
    }
}
