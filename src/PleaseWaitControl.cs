/*
 * Starts game generation if no game exists yet, then each frame shows itself only while
 * GameManager reports generation in progress.
 */
using SkibbittGame;
using UnityEngine;

public class PleaseWaitControl : MonoBehaviour
{
    public void Start()
    {
        if (!GameManager.IsInitialized)
        {
            GameManager.CreateNewGame((int)PuzzleDifficulty.Tutorial);
        }
    }

    // Update is called once per frame
    public void Update()
    {
        this.gameObject.SetActive(GameManager.IsGeneratingNewGame);
    }
}
