/*
 * Steps through a fixed array of tutorial panels and shows only the one at currentStep, wrapping
 * around at both ends. OnNext and OnPre change the step and redraw, and OnBack returns to the menu
 * behind the loading view.
 */
using UnityEngine;

public class TutorialView : View {

    public GameObject[] tutorialStep;
    /// <summary>
    /// Not reset in Setup, so reopening the view resumes at the last step shown.
    /// </summary>
    private int currentStep = 0;

    public override void Setup(ViewParams viewParams) {
        UpdateStepUI();
    }

    public override bool PreWalkIn() {

		SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.ARCADE);
        return base.PreWalkIn();
    }

    public override void WalkedIn() {

		SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.MAIN);
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView();
    }

    private void UpdateStepUI() {
        int tutorialStepCount = tutorialStep.Length;
        for (int i = 0; i < tutorialStepCount; i++) {
            // Every other panel is deactivated, so only one is visible.
            tutorialStep[i].SetActive(i == currentStep);
        }
    }

    public override void WalkedOut() {

        SingletonMono<AudioManager>.I.StopMusic();
    }

    public void OnNext() {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
        currentStep++;
        // Wraps forward: with 3 steps, going next from step 2 gives 3, which resets to 0.
        if (currentStep >= tutorialStep.Length) {
            currentStep = 0;
        }
        UpdateStepUI();
    }

    public void OnPre() {
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
        currentStep--;
        // Wraps backward: from step 0, going back gives -1, which becomes the last index, 2 for 3
        // steps.
        if(currentStep < 0) {
            currentStep = tutorialStep.Length - 1;
        }
        UpdateStepUI();
    }

    public void OnBack() {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => {
            ViewManager.BackEmptyWithView(ViewIndex.MenuView);
        });
    }
}
