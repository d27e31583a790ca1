/*
 * Wraps a scene object named by the type plus "Shell", found once when the wrapper is built. It
 * toggles the object's sprite and all its colliders together, moves and mirrors it, and plays its
 * AudioSource.
 */
using UnityEngine;

public class Shell
{
    private SpriteRenderer renderer;
    private Collider2D[] colliders;
    private Transform transform;

    public Shell(string type)
    {
        transform = GameObject.Find(type + "Shell").transform;
        colliders = transform.GetComponents<Collider2D>();
        renderer = transform.GetComponent<SpriteRenderer>();
    }

    public void ShellEnabled(bool enabled)
    {
        renderer.enabled = enabled;
        foreach (var collider in colliders)
        {
            collider.enabled = enabled;
        }
    }

    public void SetPosition(Vector3 position, int direction)
    {
        transform.position = position;
        // Callers pass 1 or -1, and the value replaces the x scale outright, so any former size is
        // lost.
        transform.localScale = new Vector3(direction, transform.localScale.y, transform.localScale.z);
    }

    public void PlaySound()
    {
        transform.GetComponent<AudioSource>().Play();
    }
}
