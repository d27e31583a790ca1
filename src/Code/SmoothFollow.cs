using UnityEngine;

/// <summary>
/// Follows the Player-tagged object in x and y while keeping its own z.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
    private GameObject player;
    public readonly float smoothTime = 0.1f;
    public Vector3 followVelocity = Vector3.zero;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        // followVelocity carries SmoothDamp's state between frames. It catches up in roughly
        // smoothTime, about 0.1 s.
        transform.position = Vector3.SmoothDamp(
                current: transform.position,
                target: new Vector3(player.transform.position.x, player.transform.position.y, transform.position.z),
                currentVelocity: ref followVelocity,
                smoothTime: smoothTime
            );
    }
}
