/*
 * Drives two splash-screen effects on a UI Image on the same GameObject. Each effect advances on a
 * fixed time step measured against Time.time rather than on every frame. FadePanel runs a state
 * machine: an opaque black overlay fades to clear, holds for a second, fades back to black and
 * then loads the main menu scene, with an optional sound started at the beginning. BlinkPanel
 * swings an image's red and blue channels between a low and a high shade, clamping the top of the
 * swing so the bright end lingers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FadePanel : MonoBehaviour
{
    public AudioSource SoundPlayer;
    /// <summary>
    /// The state machine advances at most once per frame, and only after this many seconds since
    /// the last tick, so below 10 fps the fades slow down.
    /// </summary>
    private const float UpdatePace = 0.1f;
    /// <summary>
    /// Alpha step per tick: 1.0 / 0.05 gives 20 ticks, about 2 seconds per fade at 0.1 s per tick.
    /// </summary>
    private const float FadeIncrement = 0.05f;
    private const float HoldTime = 1.0f;

    private float FadePercent;
    private float LastTime;
    private float HoldStartTime;

    private enum DisplayState { FadingIn, LensFlaring, FadingOut, Finished };
    DisplayState CurrentState;

    void Start()
    {
        LastTime = Time.time;
        HoldStartTime = Time.time;
        // Starts fully opaque black, and FadingIn lowers this alpha to reveal what lies beneath.
        FadePercent = 1.0f;
        CurrentState = DisplayState.FadingIn;

        if (SoundPlayer != null)
        {
            SoundPlayer.Play();
        }
    }
    void Update()
    {
        float NewTime = Time.time;
        float ElapsedTime = Mathf.Abs(NewTime - LastTime);

        Image myImage = GetComponent<Image>();
        // Applied every frame, not only on ticks, so the alpha shown always matches FadePercent.
        myImage.color = new Color(0.0f, 0.0f, 0.0f, FadePercent);

        if (ElapsedTime >= UpdatePace)
        {
            LastTime = NewTime;
            switch (CurrentState)
            {
                case DisplayState.FadingIn:
                    FadePercent -= FadeIncrement;
                    if (FadePercent <= 0.0f)
                    {
                        // Clamped because repeated float steps of 0.05 can land just below zero.
                        FadePercent = 0.0f;
                        CurrentState = DisplayState.LensFlaring;
                        HoldStartTime = Time.time;
                    }
                    break;
                case DisplayState.LensFlaring:
                    ElapsedTime = Mathf.Abs(Time.time - HoldStartTime);
                    if (ElapsedTime >= HoldTime)
                    {
                        CurrentState = DisplayState.FadingOut;
                    }
                    break;
                case DisplayState.FadingOut:
                    FadePercent += FadeIncrement;
                    if (FadePercent >= 1.0f)
                    {
                        FadePercent = 1.0f;
                        CurrentState = DisplayState.Finished;
                    }
                    break;
                // Reached one tick after Finished is set, so the fully black frame is drawn before
                // the scene switch.
                default:
                    {
                        // Time to load the main scene
                        SceneManager.LoadScene((int)Globals.SceneIndex.MAIN_MENU);
                    }
                    break;
            }
        }
    }
}

public class BlinkPanel : MonoBehaviour
{
    public const float BlinkPace = 0.075f;
    public const float MinShade = 0.5f;
    /// <summary>
    /// Shade may climb past MaxVisibleShade up to this value, and the display clamps the excess, so
    /// the panel stays at its brightest for several ticks before dimming.
    /// </summary>
    public const float MaxVirtualShade = 1.2f;
    public const float MaxVisibleShade = 0.9f;

    private float _lastTime;
    private float _currentShade = 1.0f;
    private float _direction = 0.05f;

    private void Start()
    {
        _lastTime = Time.time;
    }
    private void Update()
    {
        float ElapsedTime = Mathf.Abs(Time.time - _lastTime);
        

        if (ElapsedTime >= BlinkPace)
        {
            _lastTime = Time.time;

            // Reverses before stepping if the step would leave the range MinShade to
            // MaxVirtualShade; from 1.0 rising by 0.05 it turns near 1.2, then falls toward 0.5.
            if (_currentShade + _direction > MaxVirtualShade ||
                _currentShade + _direction < MinShade)
            {
                _direction *= -1.0f;
            }

            _currentShade += _direction;

            float ActualShade = _currentShade;

            if (ActualShade > MaxVisibleShade)
                ActualShade = MaxVisibleShade;

            Image myImage = GetComponent<Image>();
            if (myImage != null)
            {
                // Only red and blue carry the shade, so the opaque colour runs from dark to bright
                // magenta.
                myImage.color = new Color(ActualShade, 0.0f, ActualShade, 1.0f);
            }
        }

    }
}
