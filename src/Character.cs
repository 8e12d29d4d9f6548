/*
 * Runner controller: Awake publishes the instance as _character, Start applies God's balloon and
 * skin choices, and StartRunning switches to Moving. Each Update sets horizontal velocity from
 * maxVel and the facing sign, caps fall speed, and turns around when a short raycast meets a wall,
 * while MoveInputs turns mouse input into jumps and glides. Two turns within 0.1 s, or touching a
 * BaseEnemy trigger, call Death, which freezes the body, moves it off-screen and hands the restart
 * to whichever level manager exists. LevelComleted plays a shrinking portal sequence instead.
 * StuckUpdate runs alongside while Moving and lifts the body when it stops progressing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Character : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and reset to null in OnDestroy, so other scripts see null once the llama is
    /// gone.
    /// </summary>
    public static Character _character;

    [HideInInspector] public Transform _transform;
    [HideInInspector] public Rigidbody2D _rigidbody;
    public Animator _anim;
    public float maxVel;
    public float minVelY;

    public float jumpHeight;

    public float _aceleration;
    float lastFlipTimer;

    /// <summary>
    /// Facing sign, 1 or -1; it also points the wall raycast, and ChangeDirection copies it into
    /// _normalizedHorizontalSpeed.
    /// </summary>
    public int _direction = 1;
    public int _normalizedHorizontalSpeed;

    bool doubleJump;
    bool grounded;
    bool hasWall;
    public bool enableControll = true;

    public Transform wallChecker;
    public Transform groundCheck;
    public Vector2 groundCheckerSize = new Vector2(0.05f, 0.1f);
    public LayerMask whatIsGround;
    public LayerMask whatIsWall;
    /// <summary>
    /// Holds Time.time + 0.2 after a jump; until then Update leaves the animator's Ground flag
    /// alone, because the ground box can still overlap the floor at takeoff.
    /// </summary>
    float jumpTimer;
    public bool flying;
    public Transform _model;
    /// <summary>
    /// Flip scales this by the direction and 2, giving a (0, ±180, 0) half-turn of the model.
    /// </summary>
    Vector3 _rotation = new Vector3(0, 90, 0);
    public bool finished;


    public State _state;
    public enum State
    {
        Idle,
        Stoped,
        Moving,
        Enter,

    }

    public GameObject jumpFx;

    public SkinnedMeshRenderer hat;
    public SkinnedMeshRenderer colar;
    public SkinnedMeshRenderer[] llamaParts;

    public GameObject balloon;

    private void Awake()
    {
        _character = this;
        _transform = GetComponent<Transform>();
        _rigidbody = GetComponent<Rigidbody2D>();

    }

    // Use this for initialization
    void Start()
    {
        Instantiate(God._god._balloons[God._god.equipedBalloon].balloonPrefab, balloon.transform);
        SetLlamaSkin();
        jumpFx.transform.parent = null;

    }

    /// <summary>
    /// Every part gets the material of the currentLlama entry; skin 0 hides the hat and collar, and
    /// any other skin swaps both their material and their mesh.
    /// </summary>
    void SetLlamaSkin()
    {
        int indexSkin = God._god.currentLlama;
        for (int a = 0; a < llamaParts.Length; a++)
        {
            llamaParts[a].material = God._god._llamaCollorsData[indexSkin].materialLlama;
        }

        if (indexSkin == 0)
        {
            hat.gameObject.SetActive(false);
            colar.gameObject.SetActive(false);
        }
        else
        {
            hat.material = God._god._llamaCollorsData[indexSkin].hat;
            colar.material = God._god._llamaCollorsData[indexSkin].colar;
            hat.sharedMesh = God._god._llamaCollorsData[indexSkin].hatMesh;
            colar.sharedMesh = God._god._llamaCollorsData[indexSkin].colarMesh;

        }
    }

    

    /// <summary>
    /// StuckUpdate keeps looping only while _state stays Moving, so any change of state ends it;
    /// the run start goes to InGameSceneManager if it exists, otherwise to ChalengeLevelManager.
    /// </summary>
    public void StartRunning()
    {
        _anim.Play("Walking");
        _state = State.Moving;
        SoundManager._soundManager.WalkOn();
        StartCoroutine(StuckUpdate());

        if (InGameSceneManager._inGameSceneManager != null)
        {
            InGameSceneManager._inGameSceneManager.StartRun();

        }
        else
        {
            ChalengeLevelManager._chalengeLevelManager.StartRun();
        }


    }

    /// <summary>
    /// Runs on resume (pauseStatus false), and opens the pause screen only during a live, unpaused
    /// run.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus && !finished && Time.timeScale == 1)
        {
            if (PauseScreen._pauseScreen != null)
                PauseScreen._pauseScreen.PauseGame();

        }
    }

    //if Character gets stuck up it will be pull up
    public IEnumerator StuckUpdate()
    {
        while (_state == State.Moving)
        {
            // Samples the position every 0.1 s; if the llama moved 0.03 units or less without
            // changing direction it is raised 0.2. The direction check skips windows that contain
            // a turn, where a small shift is expected.
            Vector2 lastPosition = _transform.position;
            int dir = _direction;
            yield return new WaitForSeconds(0.1f);
            if (Vector2.Distance(lastPosition, _transform.position) <= 0.03f && dir == _direction)
            {
                _transform.position += new Vector3(0, 0.2f, 0);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape) && !finished && Time.timeScale == 1)
        {
            PauseScreen._pauseScreen.PauseGame();
        }

        // While Stoped, grounded keeps its last value.
        if (_state != State.Stoped)
        {
            grounded = Physics2D.OverlapBox(groundCheck.position, groundCheckerSize, 0, whatIsGround);
        }

        if (_state == State.Moving)
        {
            if (!grounded)
            {
                // A glide pins vertical speed at -0.1 and runs at 72% of full speed, e.g. maxVel 5
                // gives 3.6.
                if (flying) //if flying the movement will start slower
                {
                    _rigidbody.velocity = new Vector2(maxVel * _normalizedHorizontalSpeed * 0.72f, -0.1f);
                }
                else
                {
                    _rigidbody.velocity = new Vector2(maxVel * _normalizedHorizontalSpeed, _rigidbody.velocity.y);

                }
                // Caps falls faster than minVelY in either branch; this write also restores full
                // horizontal speed.
                if (_rigidbody.velocity.y < minVelY)
                {
                    _rigidbody.velocity = new Vector2(maxVel * _normalizedHorizontalSpeed, minVelY);

                }
            }
            else
            {
                _rigidbody.velocity = new Vector2(maxVel * _normalizedHorizontalSpeed, _rigidbody.velocity.y);

            }
        }

        hasWall = Physics2D.Raycast(wallChecker.position, _direction * Vector2.right, 0.05f, whatIsWall);
        if (hasWall)
        {
            ChangeDirection();
        }

       if (jumpTimer < Time.time) //do not animate ground while jump           
            _anim.SetBool("Ground", grounded);

        _anim.SetBool("Flying", flying);
        _anim.SetFloat("VelY", _rigidbody.velocity.y);
    }


    /// <summary>
    /// A press calls Jump, which acts only when grounded and clears grounded itself, so a hold in
    /// the same frame already counts as airborne. Releasing the button or touching ground ends a
    /// glide.
    /// </summary>
    public void MoveInputs()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Jump();
        }

        if (Input.GetMouseButton(0) && !grounded)
        {
            Fly();
        }
        else
        {
            flying = false;
        }


    }


    /// <summary>
    /// The glide begins only once the llama falls faster than 1 unit/s, so a held button does
    /// nothing during the rise of a jump.
    /// </summary>
    public void Fly()
    {
        if (!flying)
        {
            if (_rigidbody.velocity.y < -1)
                flying = true;
        }
    }


    public void LevelComleted(Vector3 v)
    {
        finished = true;
        _state = State.Stoped;
        SoundManager._soundManager.WalkOff();
        _rigidbody.isKinematic = true;
        _rigidbody.velocity = Vector2.zero;

        if (InGameSceneManager._inGameSceneManager != null)
        {
            InGameSceneManager._inGameSceneManager.LevelCompleted();
            StartCoroutine(OpenPortal(v));

        }
    }

    /// <summary>
    /// Each frame the llama covers 2×deltaTime of the remaining gap to a point 0.1 above v and
    /// loses deltaTime/2 of its scale. At 60 fps a scale of 1 needs about 190 frames, roughly 3 s,
    /// to reach 0.2, and the animator speed grows by 0.1 each frame.
    /// </summary>
    IEnumerator OpenPortal(Vector3 v)
    {
        v += new Vector3(0, 0.1f, 0);
        _anim.Play("RotatePortal", 0, 0);
        SoundManager._soundManager.PlayTotemComplete();
        while (_transform.localScale.x > 0.2f)
        {
            _transform.position = Vector3.Lerp(_transform.position, v, Time.deltaTime * 2);
            _transform.localScale = Vector3.Lerp(_transform.localScale, Vector3.zero, Time.deltaTime / 2);

            _anim.speed += 0.1f;
            yield return null;
        }

        _transform.position = new Vector3(100, 100, 100);
        InGameSceneManager._inGameSceneManager.ShowFinishCanvas();

    }

    /// <summary>
    /// A second turn less than 0.1 s after the previous one is fatal: turns at t = 5.00 and 5.05
    /// find lastFlipTimer = 5.10, which is not below 5.05, so Death runs.
    /// </summary>
    public void ChangeDirection()
    {
        _direction *= -1;
        _normalizedHorizontalSpeed = _direction;
        Flip();

        if (lastFlipTimer < Time.time)
            lastFlipTimer = Time.time + 0.1f;
        else
            Death();

    }

    public void Jump()
    {
        if (grounded)
        {
            jumpFx.SetActive(false);
            jumpFx.transform.position = _transform.position - new Vector3(0, 0.1f, 0);

            jumpTimer = Time.time + 0.2f;
            // The integer overload excludes the maximum, so the clip is "Jumping_2" or
            // "Jumping_3".
            int r = Random.Range(2, 4);
            string jumpAnimation = "Jumping_" + r;
            // Cleared at once so that this frame's hold check and the animator already treat the
            // llama as airborne.
            grounded = false;
            _anim.SetBool("Ground", false);
            _anim.Play(jumpAnimation, 0, 0);

            _rigidbody.velocity = new Vector2(_rigidbody.velocity.x, jumpHeight);
            jumpFx.SetActive(true);

            SoundManager._soundManager.PlayJump();
        }
    }
    private void Flip()
    {
        _model.Rotate(_rotation * _direction * 2);
    }

    /// <summary>
    /// Freezes the body like LevelComleted, but keeps the spot of death in v for the restart
    /// coroutine, which runs on this component.
    /// </summary>
    private void Death()
    {
        finished = true;
        _state = State.Stoped;
        SoundManager._soundManager.WalkOff();
        _rigidbody.isKinematic = true;
        _rigidbody.velocity = Vector2.zero;
        Vector3 v = _transform.position;
        _transform.position = new Vector3(100, 100, 100);
        ShakeEffect._shake.Shake(0.03f);
        SoundManager._soundManager.PlayLlamaDeath();

        if (InGameSceneManager._inGameSceneManager != null)
        {
            StartCoroutine(InGameSceneManager._inGameSceneManager.DeathRestart(v));
        }
        else
        {
            StartCoroutine(ChalengeLevelManager._chalengeLevelManager.DeathRestart(v));
        }
    }


    /// <summary>
    /// Leaves finished unset and the body non-kinematic, so gravity and trigger handling still
    /// apply.
    /// </summary>
    public void StopLlama()
    {
        _state = State.Stoped;
        _anim.Play("Stoped");
        _rigidbody.velocity = Vector2.zero;


    }

    public void VictoryHunt()
    {
        _state = State.Stoped;
        SoundManager._soundManager.WalkOff();
        _rigidbody.velocity = Vector2.zero;
        _anim.Play("Victory");
    }

    /// <summary>
    /// Nothing counts after finished; a collider that has both components is treated as an
    /// Objective.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (finished)
            return;
        if (other.GetComponent<Objective>() != null)
        {
            other.GetComponent<Objective>().GetPart();
        }
        else if (other.GetComponent<BaseEnemy>() != null)
        {
            Death();
        }
    }

    private void OnDestroy()
    {
        _character = null;
    }


}
