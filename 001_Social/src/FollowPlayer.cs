using UnityEngine;

/// <summary>
/// On the main camera: keeps the player's chopper in the middle, gliding after it at followSpeed,
/// at the camera's own depth. InitCamera starts the intro drive: the camera jumps to the platform
/// farthest from the spawn and moves back to the chopper at driveSpeed units a second; the level
/// starts once it arrives. ScreenShake jolts the camera at random by up to magnitude units on each
/// axis for duration seconds.
/// </summary>
public class FollowPlayer : MonoBehaviour
{
    public float followSpeed = 5f;
    public float driveSpeed = 20f;

    private Transform target;
    private Vector3 offset;
    private Vector3 basePosition;
    private bool cameraDriveActive;
    private float shakeTime;
    private float shakeMagnitude;

    public bool CameraDriveActive
    {
        get { return cameraDriveActive; }
    }

    void Awake()
    {
        basePosition = transform.position;
        offset = new Vector3(0, 0, transform.position.z);
    }

    /// <summary>
    /// Called once the level is generated, before the chopper exists. Without platforms there is
    /// no drive.
    /// </summary>
    public void InitCamera()
    {
        Platform[] platforms = FindObjectsOfType<Platform>();
        if (platforms.Length == 0)
        {
            return;
        }

        float spawnX = FindObjectOfType<PlayerSpawn>().transform.position.x;
        Vector3 start = platforms[0].transform.position;
        foreach (Platform platform in platforms)
        {
            Vector3 pos = platform.transform.position;
            if (Mathf.Abs(pos.x - spawnX) > Mathf.Abs(start.x - spawnX))
            {
                start = pos;
            }
        }

        basePosition = new Vector3(start.x, start.y, 0) + offset;
        transform.position = basePosition;
        cameraDriveActive = true;
    }

    /// <summary>
    /// Follows the chopper spawned by a continue, without a drive.
    /// </summary>
    public void OnContinue(PlayerLogic newPlayer)
    {
        target = newPlayer.transform;
    }

    public void ScreenShake(float duration, float magnitude)
    {
        shakeTime = duration;
        shakeMagnitude = magnitude;
    }

    void LateUpdate()
    {
        if (target == null)
        {
            PlayerLogic player = FindObjectOfType<PlayerLogic>();
            if (player != null)
            {
                target = player.transform;
            }
        }

        if (target != null)
        {
            Vector3 wanted = new Vector3(target.position.x, target.position.y, 0) + offset;
            if (cameraDriveActive)
            {
                basePosition = Vector3.MoveTowards(basePosition, wanted, driveSpeed * Time.deltaTime);
                if (basePosition == wanted)
                {
                    cameraDriveActive = false;
                }
            }
            else
            {
                basePosition = Vector3.Lerp(basePosition, wanted, followSpeed * Time.deltaTime);
            }
        }

        Vector3 shake = Vector3.zero;
        if (shakeTime > 0)
        {
            shakeTime -= Time.deltaTime;
            shake = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * shakeMagnitude;
        }

        transform.position = basePosition + shake;
    }
}
