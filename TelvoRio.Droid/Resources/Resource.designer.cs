// The resource ids of the Android head, as the Android build generates them from Resources/.
namespace TelvoRio.Droid
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int SiriusIcon = 0x7f020000;
        }

        public partial class Layout
        {
            public const int Tabbar = 0x7f030000;
            public const int Toolbar = 0x7f030001;
        }
    }
}
