/*
 * Runs the main menu's bottom bar. The sound toggle flips the saved setting through GAME and swaps
 * its sprite, the rate and more-games buttons open links from GameData, and the race and back
 * buttons move through UIManager's panel stack. Off the main panel, the link, leaderboard and
 * sound buttons give way to a back button, and ShowButtons reverses that.
 */
using UnityEngine.UI;

public class UI_BottomBar : UnityEngine.MonoBehaviour {
    public UnityEngine.Sprite spriteSoundOn;
    public UnityEngine.Sprite spriteSoundOff;

    public Button buttonSound;
    public Button buttonRate;
    public Button buttonLeaderboard;
    public Button buttonMoreGames;
    public Button buttonBuyCar;

    public Button buttonBack;
    public Button buttonRace;
    public Text textCarPrice;

    // Use this for initialization
    void Start() {
        UpdateButtons();
        // The leaderboard button starts hidden, though ShowButtons turns it back on.
        buttonLeaderboard.gameObject.SetActive(false);
    }

    public void Button_Rate_Clicked() {
        UnityEngine.Application.OpenURL(GameData.instance.rateLink);
    }

    public void Button_MoreGames_Clicked() {
        UnityEngine.Application.OpenURL(GameData.instance.moreGamesLink);
    }

    public void Button_Sound_Clicked() {
        GAME.instance.UpdateSound(!GAME.instance.user.isSoundEnabled);

        UpdateButtons();
    }

    public void Button_Leaderboard_Clicked() {
        SocialManager.instance.ShowLeaderboard();
    }

    public void Button_Race_Clicked() {
        // The race button steps from any other panel to car selection, then to level selection,
        // then loads the track scene. A stored UR_TrackNumber of 3 loads Track3, and with no key
        // set GetInt returns 0.
        if (UIManager.instance.GetCurrentPanel() == UIManager.PANELNAME.PANEL_LEVELSELECTION) {
            UnityEngine.Application.LoadLevel("Track" + UnityEngine.PlayerPrefs.GetInt("UR_TrackNumber"));
        } else if (UIManager.instance.GetCurrentPanel() == UIManager.PANELNAME.PANEL_CARSELECTION) {
            UIManager.instance.OpenPanel(UIManager.PANELNAME.PANEL_LEVELSELECTION, false);
        } else {
            UIManager.instance.OpenPanel(UIManager.PANELNAME.PANEL_CARSELECTION, false);
        }
    }

    public void Button_Back_Clicked() {
        UIManager.instance.BackButtonClicked();

        // These checks read the panel that is on top after the pop.
        if (UIManager.instance.GetCurrentPanel() == UIManager.PANELNAME.PANEL_MAIN) {
            ShowButtons();
            HideBuyButton();
        }

        if (UIManager.instance.GetCurrentPanel() == UIManager.PANELNAME.PANEL_CARSELECTION) {
            ShowRaceButton();
        }
    }

    private void UpdateButtons() {
        if (GAME.instance.user.isSoundEnabled) {
            buttonSound.image.sprite = spriteSoundOn;
        } else {
            buttonSound.image.sprite = spriteSoundOff;
        }
    }


    public void HideButtons() {
        buttonMoreGames.gameObject.SetActive(false);
        buttonLeaderboard.gameObject.SetActive(false);
        buttonRate.gameObject.SetActive(false);
        buttonBack.gameObject.SetActive(true);
        buttonSound.gameObject.SetActive(false);
    }

    public void ShowButtons() {
        buttonMoreGames.gameObject.SetActive(true);
        buttonLeaderboard.gameObject.SetActive(true);
        buttonRate.gameObject.SetActive(true);
        buttonBack.gameObject.SetActive(false);
        buttonSound.gameObject.SetActive(true);
    }


    public void HideRaceButton() {
        buttonRace.gameObject.SetActive(false);
    }

    public void ShowRaceButton() {
        buttonRace.gameObject.SetActive(true);
    }

    public void ShowBuyButton(int price) {
        buttonBuyCar.gameObject.SetActive(true);
        // N0 adds group separators and drops decimals, so 25000 shows as 25,000 under an English
        // culture.
        textCarPrice.text = price.ToString("N0");
    }


    public void HideBuyButton() {
        buttonBuyCar.gameObject.SetActive(false);
    }
}
