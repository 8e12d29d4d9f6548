using UnityEngine;
using System.Collections;

public class Enemy_AI : BaseEnemy
{
    private Rigidbody2D _rigid;


    public float vel;
    public Transform _model;
    public Transform checkCollision;
    public LayerMask whatIsWall;
    public int dir;

    Quaternion targetDir;
    // True while the check point is inside a wall, so one wall flips the enemy once.
    bool inWall;

    // Use this for initialization
    private void Awake()
    {
        _rigid = GetComponent<Rigidbody2D>();
    }
    private void Start()
    {
        // dir is expected to be 1 or -1 and sets the starting direction of travel.
        _rigid.velocity = new Vector2(dir * vel, 0);
    }

    // Update is called once per frame
    void Update()
    {
        bool hit = Physics2D.OverlapPoint(checkCollision.position, whatIsWall);
        if (hit && !inWall)
        {
            StartCoroutine(Flip());
        }
        inWall = hit;
    }

    IEnumerator Flip()
    {
        dir *= -1;
        _rigid.velocity = new Vector2(dir * vel, 0);

        if (dir == -1)
        {
            targetDir = Quaternion.identity;
        }
        else
        {
            // (0,1,0,0) is a 180° turn about Y.
            targetDir = new Quaternion(0, 1, 0, 0);
        }

        // The loop runs until the rotation compares equal, relying on Quaternion equality
        // tolerance to stop once the slerp is close enough.
        while (_model.localRotation != targetDir)
        {
            _model.localRotation = Quaternion.Slerp(_model.localRotation, targetDir, Time.deltaTime * 10);
            yield return null;
        }
       

    }
}
