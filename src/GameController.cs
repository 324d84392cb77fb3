using UnityEngine;

public class GameController : MonoBehaviour
{
    public enum GameState { MENU, GAME }

    public static GameState gameState;

    void Awake()
    {
        // A static outlives a scene load, so every scene starts in the menu.
        gameState = GameState.MENU;
    }

    // Called by the menu's Play button.
    public void StartGame()
    {
        gameState = GameState.GAME;
        AudioMaster.PlayIngameMusic();
    }
}
