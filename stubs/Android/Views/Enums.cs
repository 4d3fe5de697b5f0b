// Stand-in for Mono.Android (Xamarin.Android): Android.Views enums
using System;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum GravityFlags
    {
        Right = 5,
        CenterVertical = 16,
        Center = 17
    }

    public enum LayerType
    {
        Software = 1
    }

    [Flags]
    public enum ShowAsAction
    {
        Always = 2,
        WithText = 4
    }

    [Flags]
    public enum SoftInput
    {
        AdjustResize = 16,
        AdjustPan = 32
    }

    public enum WindowFeatures
    {
        NoTitle = 1
    }

    [Flags]
    public enum WindowManagerFlags
    {
        Dither = 4096
    }

    public enum Keycode
    {
        Back = 4,
        Enter = 66
    }

    public enum KeyEventActions
    {
        Down = 0
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1
    }
}
