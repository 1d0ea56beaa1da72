/*
 * Backs the quit dialog: it quits the application, closes the dialog through the shared menu,
 * shows feedback, and opens external game pages; the three game links all open the same page.
 */
using UnityEngine;

public class QuitGamePanel : BaseShopPanel {
    public void quit() {
        Debug.Log("Quit");
        Application.Quit();
    }

    public void closeQuit() {
        menu.closeQuit();
    }

    public void openSubmarineRun() {
        Application.OpenURL("http://games.example/d/index.php");
    }

    public void openSpaceShooter() {
        Application.OpenURL("http://games.example/d/index.php");
    }

    public void openCrazyMotor() {
        Application.OpenURL("http://games.example/d/index.php");
    }

    public void feedBack() {
        showFeedBack();
    }
}
