/*
 * Keeps two shell objects in step with the player: OnShell, shown while carried, and OffShell,
 * shown when set down or while hiding. FixedUpdate enforces visibility from
 * MovementManager.hasShell on each physics step. The public methods, which MovementManager calls
 * after updating hasShell, position OffShell and switch visibility at once.
 */
using UnityEngine;

public class ShellActions : MonoBehaviour
{
    private MovementManager movementManager;

    private Shell onShell;
    private Shell offShell;

    // Start is called before the first frame update
    void Start()
    {
        movementManager = GetComponent<MovementManager>();
        onShell = new Shell("On");
        offShell = new Shell("Off");
    }

    private void FixedUpdate()
    {
        onShell.ShellEnabled(movementManager.hasShell);
        offShell.ShellEnabled(!movementManager.hasShell);
    }

    public void Place()
    {
        // Example: a player at (100, 50, 0) facing right puts OffShell at (160, 20, -1), or at
        // (40, 20, -1) when facing left.
        float offset = movementManager.directionRight ? 60f : -60f;

        Vector3 shellPosition = new Vector3(movementManager.transform.position.x + offset, movementManager.transform.position.y - 30, movementManager.transform.position.z - 1);
        offShell.SetPosition(shellPosition, movementManager.directionRight ? 1 : -1);
        onShell.ShellEnabled(false);
        offShell.ShellEnabled(true);
        offShell.PlaySound();
    }

    public void Hide()
    {
        // Hiding drops the shell directly under the player, not in front of it.
        Vector3 shellPosition = new Vector3(movementManager.transform.position.x, movementManager.transform.position.y - 30, movementManager.transform.position.z - 1);
        offShell.SetPosition(shellPosition, movementManager.directionRight ? 1 : -1);
        onShell.ShellEnabled(false);
        offShell.ShellEnabled(true);
    }

    public void RemoveHide()
    {
        onShell.ShellEnabled(true);
        offShell.ShellEnabled(false);
    }

    public void Take()
    {
        onShell.ShellEnabled(true);
        offShell.ShellEnabled(false);
    }
}
