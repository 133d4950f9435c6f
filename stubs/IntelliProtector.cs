// Stand-in for the IntelliProtector protector module, which can't be had here.
// Init only reports that the module loaded; it checks, grants or unlocks nothing.
namespace IntelliProtectorService
{
    public static class IntelliProtector
    {
        public static bool Init()
        {
            return true;
        }
    }
}
