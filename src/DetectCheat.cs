using CodeStage.AntiCheat.Detectors;
using UnityEngine;

public class DetectCheat : MonoBehaviour
{
    void Start ()
    {
        // When the detector reports injected code, the cheat mask overlay is shown.
        InjectionDetector.StartDetection (OnInjectionDetected); //Called when code injection is detected  
    }

    void OnInjectionDetected ()
    {
        GlobalGUI.I.cheatMask.SetActive (true);
    }
}
