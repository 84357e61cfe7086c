/*
 * Declares the choices for camera transitions: the effect kinds, whether a transition runs
 * manually or on enable, and the easing direction (in, out or both).
 */
using UnityEngine;
#pragma warning disable 0414
namespace CameraTransitions
{
    #region [Enum]
    public enum CameraTransitionEffects
    {
        CrossZoom,
        Cube,
        Doom,
        FadeToColor,
        FadeToGrayscale,
        Flash,
        Flip,
        Fold,
        Gate,
        Glitch,
        LinearBlur,
        Mosaic,
        PageCurl,
        PageCurlAdvanced,
        Pixelate,
        Radial,
        RandomGrid,
        SmoothCircle,
        SmoothLine,
        Swap,
        Valentine,
        WarpWave
    }

    public enum ExecutionMethod
    {
        Manual,
        OnEnable
    }

    public enum EaseMode
    { 
        In,
        Out,
        InOut
    }

    #endregion [Enum]
}

#pragma warning restore 0414
