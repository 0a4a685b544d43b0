/*
 * Turns a mouse drag into a launch. Pressing records the world point, and dragging draws an aim
 * line from the player sprite, mirrored against the drag. Releasing gives the unit vector from the
 * release point back to the press point, and an upward release that is not straight up fires a
 * volley of lm.ballNr balls from spawnPos. Control is off during the volley and comes back once
 * all balls of the level have died, unless gameOver is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Controller : MonoBehaviour {

    LineRenderer lr;
    Vector2      linePos;

    public GameObject ball;
    LineRenderer  aim;
    GameObject AIM;
    Rigidbody2D rb;

    Vector2 savedMPos;
    public Vector2 movement;
    public Vector2 direction;

    public float distance;

    public bool canControl = true;

    LevelManager lm;

    [HideInInspector]
    public Vector3 spawnPos;

    public GameObject spriteGO;

    [HideInInspector]
    public bool gameOver;
    [HideInInspector]
    public int ballsToSpawn;

	// Use this for initialization
	void Start () {

        spawnPos = new Vector3(0, -4.54f, 0);

        lm = gameObject.GetComponent<LevelManager>();
        lr = gameObject.GetComponent<LineRenderer>();

        canControl = true;

	}

    // Update is called once per frame
    void Update () {
        // Each ball raises ballsDead when it dies, so equality means the volley is over.
        if (lm.ballNr == lm.ballsDead && !gameOver) {
            canControl = true;
        }

        if (Input.GetMouseButtonDown(0) && canControl) {

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            savedMPos = ray.origin;
            lr.SetPosition(0, spriteGO.transform.position);

            
        }

        if (Input.GetMouseButton(0) && canControl) {
            lr.SetPosition(0, spriteGO.transform.position);

            Vector2 curPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // For example, with the sprite at y 0, the press at 1 and the pointer now at -2, the
            // line ends at y 3.
            float y = savedMPos.y - (curPos.y - spriteGO.transform.position.y);
            float x = savedMPos.x - (curPos.x - spriteGO.transform.position.x);
            linePos = new Vector2(x, y);
            lr.SetPosition(1, linePos);
        }

        if (Input.GetMouseButtonUp(0) && canControl) {
            lr.SetPosition(1, lr.GetPosition(0));
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Vector2 curMPos = ray.origin;
            movement = savedMPos - curMPos;
            distance = movement.magnitude;
            // Pressing and releasing at the same point makes distance 0 and direction NaN, which
            // fails the check below.
            direction = movement/distance;

            // Straight-up and downward releases fire nothing.
            if (direction.y > 0.0f && direction.x != 0.0f) {
                StartCoroutine(SpawnShit());
                
            }

           
        }

    }

    IEnumerator SpawnShit() {

        if (canControl && !gameOver) {
            // Balls leave 0.1 s apart. Control is turned off as the first ball spawns, so a fresh
            // press in the first 0.1 s starts no second volley.
            for (int i = 0; i < lm.ballNr; i++) {
                    Instantiate(ball, spawnPos, Quaternion.identity);
                canControl = false;
                yield return new WaitForSeconds(0.1f);

            }
            StopCoroutine(SpawnShit());
        }
    }
}
