using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

/// <summary>
/// Sets a static flag that SecretDevModeControl's Update reads on its next frame, where it saves
/// the typed token and clears the flag.
/// </summary>
public class SecretDevButton : MonoBehaviour
{
    public void SetToken()
    {
        SecretDevModeControl.IsReadyToSetKey = true;
    }
}
