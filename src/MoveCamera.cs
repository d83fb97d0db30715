/*
 * Drives the orthographic camera each fixed step. It follows the object named trunk, and once
 * WorldController reports a crash it eases toward the one named shirtBody. Zoom follows the
 * trunk's horizontal speed, and the background is scaled and slid to match. Arrow keys hand the
 * camera over to manual panning, and A or D hand it back. Z and X zoom by hand, after which
 * speed-based zoom stops.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoveCamera : MonoBehaviour {

    private string stageselection;
    private string bikeselection;

    private Camera mainCamera;
    private GameObject trunk;
    private GameObject driver;
    public GameObject worldController;
    private Vector3 trunkPos;
    private Vector3 driverPos;
    private float trunkPosX;
    private float trunkSpeed;
    private float zoomSpeed;

    private bool moveCameraFromKeys;
    private float yBikeOffset;
    private bool zoomCameraFromKeys;
    private float moveSpeed;
    public float cameraDistOffset = 10;


    /// <summary>
    /// Orthographic size chosen by ZoomBySpeed, kept roughly between 9 and 11.
    /// </summary>
    private float zoom = 9;
    public GameObject backGround;
    private float yOffSet;
    private float trunkPosXOffset;
    
    void Start () {
        mainCamera = GetComponent<Camera>();
        // Both objects are looked up by name once, and FixedUpdate needs both of them to exist.
        trunk = GameObject.Find("trunk");
        driver = GameObject.Find("shirtBody");
        moveCameraFromKeys = false;
        zoomCameraFromKeys = false;
        moveSpeed = 200;
        trunkPosXOffset = 8;
        yBikeOffset = 1;

        LoadSettings();

        // The Monster bike puts the camera 1 unit below the trunk instead of 1 above it.
        if (bikeselection.Equals("Monster"))
        {
            yBikeOffset = -1;
        }

        SetStageYoffSet();
    }

    /// <summary>
    /// yOffSet sets the background's height, and ZoomBySpeed keeps it when it moves the background
    /// later; stages not listed get 1.
    /// </summary>
    private void SetStageYoffSet()
    {
        if (stageselection.Equals("Alps"))
        {
            yOffSet = 1;
        }
        else if (stageselection.Equals("Greece"))
        {
            yOffSet = 1;
        }
        else if (stageselection.Equals("Western"))
        {
            yOffSet = 0;
        }
        else if (stageselection.Equals("Island"))
        {
            yOffSet = 3;
        }
        else if (stageselection.Equals("Winter"))
        {
            yOffSet = -3;
        }
        else if (stageselection.Equals("Desert"))
        {
            yOffSet = 1;
        }
        else if (stageselection.Equals("Rock"))
        {
            yOffSet = -1;
        }
        else if (stageselection.Equals("Mountain"))
        {
            yOffSet = -1;
        }
        else if (stageselection.Equals("Canyon"))
        {
            yOffSet = -1;
        }
        else if (stageselection.Equals("Straight"))
        {
            yOffSet = -1;
        }
        else if (stageselection.Equals("Bumps"))
        {
            yOffSet = -1;
        }
        else if (stageselection.Equals("Holes"))
        {
            yOffSet = -1;
        }
        else if (stageselection.Equals("Jumps"))
        {
            yOffSet = -1;
        }
        else
        {
            yOffSet = 1;
        }
        
        backGround.transform.localPosition = new Vector3(-6, yOffSet, 10);
    }

    private float driverPosX;
    private float driverPosY;
    private float lerpTime;

	void FixedUpdate () {
        trunkPos = trunk.transform.position;
        driverPos = driver.transform.position;
        trunkPosX = trunk.transform.position.x / 4;
        trunkSpeed = trunk.GetComponent<Rigidbody2D>().velocity.x;

        MoveCameraByKeys();

        if(!moveCameraFromKeys)
        {
            if (!worldController.GetComponent<WorldController>().playerCrashed)
            {
                // While riding, the camera sits trunkPosXOffset (zoom − 3 once ZoomBySpeed has
                // run) ahead of the trunk and yBikeOffset above it.
                transform.position = new Vector3(trunkPos.x + trunkPosXOffset, trunkPos.y + yBikeOffset, trunkPos.z - cameraDistOffset);
                driverPosX = trunkPos.x;
                driverPosY = trunkPos.y;
            } else
            {
                // After a crash the view slides from the trunk to the driver as lerpTime goes from
                // 0 to 1, with a fixed lift of 1 unit.
                transform.position = new Vector3(Mathf.Lerp(trunkPos.x, driverPos.x, lerpTime) + trunkPosXOffset,
                    Mathf.Lerp(trunkPos.y, driverPos.y, lerpTime) + 1, trunkPos.z - cameraDistOffset);
                // The rate eases out: at 0 it is 1.1 per second and at 0.9 only 0.2, and the clamp
                // stops the view at the driver.
                lerpTime += Time.deltaTime * (1.1f - lerpTime);
                if (lerpTime > 1)
                {
                    lerpTime = 1;
                }
            }
          
        }
        // This runs after the position is set, so its new trunkPosXOffset applies from the next
        // step.
        ZoomBySpeed();
    }

    private void ZoomBySpeed()
    {
        if (!zoomCameraFromKeys)
        {
            // Zoom shrinks by 0.2 per second while speed is below zoom − 8 and zoom exceeds 9. It
            // grows by 2% of the speed per second while speed is above zoom − 8 and zoom is under
            // 11; at speed 20 that is 0.4 per second.
            if (zoom + 2 > trunkSpeed + 10 && zoom > 9)
            {
                zoom -= Time.deltaTime * 0.2f;
            }
            if (zoom + 2 < trunkSpeed + 10 && zoom < 11)
            {
                zoom += Time.deltaTime * trunkSpeed * 0.02f;
            }

            mainCamera.orthographicSize = zoom;
            // At zoom 9 the background scale is about 1.0, and at 11 about 1.22; its x moves left
            // with the cube of zoom, from about −8.19 to −9.99.
            float backGroundScale = zoom * 0.111f;
            backGround.transform.localScale = new Vector3(backGroundScale, backGroundScale, 1);
            backGround.transform.localPosition = new Vector3(-6 - zoom * zoom * zoom * 0.003f, yOffSet, 10);

            trunkPosXOffset = zoom - 3;
        }
    }

    private void MoveCameraByKeys()
    {
        // Arrow keys switch to manual panning, which stays on until A or D is pressed.
        if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.DownArrow)
            || Input.GetKey(KeyCode.UpArrow))
        {
            moveCameraFromKeys = true;
        }
        else if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D))
        {
            moveCameraFromKeys = false;
        }

        // Z and X change the size by 2% of its current value per fixed step, and X works only
        // above size 10.
        zoomSpeed = mainCamera.orthographicSize / 15f;

        if (Input.GetKey(KeyCode.Z))
        {
            mainCamera.orthographicSize += zoomSpeed * 0.3f;
            zoomCameraFromKeys = true;
        } else if (Input.GetKey(KeyCode.X) && mainCamera.orthographicSize > 10)
        {
            mainCamera.orthographicSize -= zoomSpeed * 0.3f;
            zoomCameraFromKeys = true;
        }

        // Until Z or X is pressed, ZoomBySpeed overwrites this size with zoom later in the same
        // step.
        if (mainCamera.orthographicSize < 10)
        {
            mainCamera.orthographicSize = 10;
        }

        // Pan speed scales with the view: 30 units per second at size 10.
        moveSpeed = mainCamera.orthographicSize * 3;

        if (moveCameraFromKeys)
        {
            transform.Translate(new Vector3(Input.GetAxis("Horizontal") * moveSpeed * Time.deltaTime,
                    Input.GetAxis("Vertical") * moveSpeed * Time.deltaTime, 0));
        }
    }

    private void LoadSettings()
    {
        PlayerPrefsManager.instance.Load();
        stageselection = PlayerPrefsManager.instance.stageselection;
        bikeselection = PlayerPrefsManager.instance.bikeselection;
    }
}
