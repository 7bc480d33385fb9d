/*
 * Counts balls that leave this trigger volume to decide a win or a loss. Only objects with a
 * BallControl are counted.
 */
using UnityEngine;

public class LevelBoundary : MonoBehaviour
{
    public int ballsToPushOutToWin = -1;
    public bool playerBallsCount = true;

    public int loseIfThisManyPlayerBallsLeave = -1;

    private void OnTriggerExit(Collider other)
    {
        Globals globals = Globals.Instance();

        BallControl control = other.gameObject.GetComponent<BallControl>();
        if(control != null)
        {
            // Each counted exit lowers the target, and victory fires when it reaches zero. With 2,
            // the second exit wins. If playerBallsCount is false, only non-player balls count.
            if(ballsToPushOutToWin > 0)
            {
                if(playerBallsCount == true || control.isPlayer != true)
                {
                    ballsToPushOutToWin--;
                }

                if (ballsToPushOutToWin <= 0)
                {
                    globals.TriggerVictory();
                }
            }

            // The loss fires only when the count lands exactly on zero after a player exit: 2
            // loses on the second one. A start of 0 drops to -1 and never fires.
            if(loseIfThisManyPlayerBallsLeave >= 0)
            {
                if (control.isPlayer)
                {
                    loseIfThisManyPlayerBallsLeave--;
                }

                if (control.isPlayer && loseIfThisManyPlayerBallsLeave == 0)
                {
                    globals.TriggerLoss("You left too soon!");
                }
            }
        }
    }
}
