/*
 * Holds the save device Game1 creates, its container name and the three slot file names.
 */
using EasyStorage;

namespace test
{
    public static class Global
    {
        public static SaveDevice SaveDevice;
        public static string containerName = "testGameScreens";
        public static string[] slotList = { "Slot1.sav", "Slot2.sav", "Slot3.sav" };
    }
}
