/*
 * Wraps the Animator on a given object and drives its integer MOVE parameter, with 1 for moving
 * and 0 for idle. Both the player and the lizard enemy use it.
 */
using UnityEngine;

public class PlayerAnimationHandler
{
    private Animator animator;

    private static string MOVEMENT_PARAMETER = "MOVE";
    private static int MOVEMENT = 1;
    private static int IDLE = 0;

    public PlayerAnimationHandler(GameObject player)
    {
        animator = player.GetComponent<Animator>();
    }

    public void SetMovement()
    {
        animator.SetInteger(MOVEMENT_PARAMETER, MOVEMENT);
    }

    public void SetIdle()
    {
        animator.SetInteger(MOVEMENT_PARAMETER, IDLE);
    }
}
