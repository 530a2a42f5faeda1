using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerControl : MonoBehaviour
{
    [HideInInspector]
    public bool jump = false; 
    public AudioClip[] jumpClips;
        public int playerNumber = 1;
    public AudioClip[] taunts;
    private int tauntIndex;

    private Transform groundCheck;
    public bool grounded = false;
    [HideInInspector]
    public bool facingRight = true;
    private Animator anim;

    public GameObject rotator;

    public List<Collider2D> touching = new List<Collider2D>();

    public float movementMultiplierWhenHit = .5f;
    private float currentDamageCounter = 0;
    public float damageCounter = 2;
    private bool isBeingHit = false;

    public SkeletonAnimation skAnim;
    public string currentAnim = string.Empty;


    public bool midAir;
    public bool prevGr ;

    // A fire press from Update, and the same press while one physics step's triggers see it.
    private bool fire = false;
    private bool firePressed = false;

    public float moveForce = 365f;
    public float maxSpeed = 5f;
    public float jumpForce = 1000f;

    public float tauntProbability = 50f;
    public float tauntDelay = 1f;

    private void Awake()
    {
        // Setting up references
        groundCheck = transform.Find("groundCheck");
        anim = GetComponent<Animator>();
        currentDamageCounter = damageCounter;
}



    private void Update()
    {
       // the jump button made to true only if you are on the ground.
          


        if (Input.GetButtonDown("Jump" + playerNumber.ToString()))
        {
            // Jumping is also allowed while touching any layer 9 or 12 trigger, even when not
            // grounded.
            if (grounded || touching.Count>0 )
            {
            jump = true; 

            }


        }

        if (Input.GetButtonDown("Fire1" + playerNumber.ToString()))
        {
            fire = true;
        }

       
    }


    void OnTriggerEnter2D(Collider2D col)
    {
       
        if (col.gameObject.layer == 9 || col.gameObject.layer == 12)
        {
          

            // Entries are added and removed one per enter and exit, so the count stays right while
            // triggers overlap.
            touching.Add(col);
        }


        
        // Only another player's circle collider deals damage.
        if (col.gameObject.tag == "Player" && col is CircleCollider2D)
        {
            ReceiveDamage();
        }

        

        if (col.gameObject.tag == "Spikes") {

            ReceiveDamage();

        }

    }
    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.layer == 9 || col.gameObject.layer == 12)
        {
           
            touching.Remove(col);
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (col.gameObject.tag == "GravityButton")
        {
            SpriteRenderer sprr = col.gameObject.GetComponent<SpriteRenderer>();
            if (sprr != null)
            {
                // Only a button with alpha above 0.5 (the lit one) scores; the others sit at
                // exactly 0.5 and fail the test.
                if (sprr.color.a > .5f && firePressed)
                {
                    firePressed = false;
                    GameObject[] buttons = GameObject.FindGameObjectsWithTag("GravityButton");
                    GameObject randomButton = buttons[Random.Range(0, buttons.Length)];

                    // Retry up to 100 times for a button other than the pressed one. With a single
                    // button the same one is chosen and lit again.
                    for (int i = 0; i < 100; i++)
                    {
                        randomButton = buttons[Random.Range(0, buttons.Length)];
                        if (randomButton != col.gameObject)
                            break;
                    }

                    // Afterwards exactly one button has alpha 1 and every other one 0.5.
                    foreach (GameObject go in buttons)
                    {
                        if (go == randomButton)
                        {
                            SpriteRenderer spr = go.GetComponent<SpriteRenderer>();
                            if (spr != null)
                            {
                                Color color = spr.color;
                                color.a = 1;
                                spr.color = color;
                            }
                        }
                        else
                        {
                            SpriteRenderer spr = go.GetComponent<SpriteRenderer>();
                            if (spr != null)
                            {
                                Color color = spr.color;
                                color.a = .5f;
                                spr.color = color;
                            }
                        }
                    }

                    ScoreManager.instance.AddScore(10, playerNumber);
                    rotator.GetComponent<RotatorScript>().SpinScreen();

                }
            }
        }
    }


    private void FixedUpdate()
    {
        firePressed = fire;
        fire = false;

        // Input is ignored outside InGame, but a jump flagged by Update stays set and fires on the
        // first step after play resumes.
        if (GameStateManager.instance.GetGameState() != GameState.InGame)
        {
            return;
        }

        prevGr = grounded;
        grounded = Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));

        if (grounded && !prevGr)
        {
            midAir = false;
        }



        if (isBeingHit)
        {
            // Inside FixedUpdate, deltaTime is the fixed step. Renderers toggle once per step, so
            // with damageCounter 2 and a 0.02 s step the player flickers for about 100 steps.
            currentDamageCounter -= Time.deltaTime;
            if (currentDamageCounter > 0)
            {
                foreach (MeshRenderer mr in GetComponentsInChildren<MeshRenderer>())
                {
                    //flicker sprites
                    mr.enabled = !mr.enabled;
                }
            }
            else
            {
                isBeingHit = false;
                 
                // Turn every renderer back on, since an odd number of toggles would leave the
                // player hidden.
                foreach (MeshRenderer mr in GetComponentsInChildren<MeshRenderer>())
                {
                    mr.enabled = true;
                }
            }
        }
        

        // Cache the horizontal input.
        float h = Input.GetAxis("Horizontal" + playerNumber.ToString());


        if (!midAir && h == 0)
        {
            SetAnimation("idle", true);
        }
        else if (!midAir)
        {
            SetAnimation("walk", true);
        }


        // The Speed animator parameter is set to the absolute value of the horizontal input.
        anim.SetFloat("Speed", Mathf.Abs(h));


        // Set velocity directly while the input does not already push past maxSpeed. With h 1, vx
        // 5 and maxSpeed 5, 5 < 5 fails and velocity is kept; a hit halves the target speed to 2.5
        // with the default multiplier.
        if (h * this.GetComponent<Rigidbody2D>().velocity.x < maxSpeed)
        {
            float speed = maxSpeed;
            if (isBeingHit)
            {
                speed = maxSpeed * movementMultiplierWhenHit;
            }
            this.GetComponent<Rigidbody2D>().velocity = new Vector2(h * speed, this.GetComponent<Rigidbody2D>().velocity.y);
        }

        // Clamp any horizontal speed above maxSpeed, whatever the source, keeping its direction.
        if (Mathf.Abs(this.GetComponent<Rigidbody2D>().velocity.x) > maxSpeed)
            this.GetComponent<Rigidbody2D>().velocity = new Vector2(Mathf.Sign(this.GetComponent<Rigidbody2D>().velocity.x) * maxSpeed, this.GetComponent<Rigidbody2D>().velocity.y);
        

        // If the input is moving the player right and the player is facing left...
        if (h > 0 && !facingRight)
        {
            Flip();
        }

        // Otherwise if the input is moving the player left and the player is facing right...
        else if (h < 0 && facingRight)
        {
            Flip();
        }

      



        // If the player should jump...
        if (jump)
        {
            midAir = true;

            // Set the Jump animator trigger parameter.
            anim.SetTrigger("Jump");
            SetAnimation("jump_in", false);

            // Play a random jump audio clip.
            int i = Random.Range(0, jumpClips.Length);
            // jumpClips must hold at least one clip.
            AudioSource.PlayClipAtPoint(jumpClips[i], transform.position);

            // Add a vertical force to the player.
            this.GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, jumpForce));

            // Make sure the player can't jump again until the jump conditions from Update are satisfied.
            jump = false;
        }
    }

    /// <summary>
    /// Skip a repeated name so a looping animation isn't restarted every physics step.
    /// </summary>
    private void SetAnimation(string name, bool loop)
    {
        if (name == currentAnim)
        {
            return;
        }
        skAnim.state.SetAnimation(0, name, loop);
        currentAnim = name;
    }


    void Flip()
    {
        // Switch the way the player is labelled as facing.
        facingRight = !facingRight;

        // Multiply the player's x local scale by -1.
        Vector3 theScale = transform.localScale;
        // A negative x scale mirrors all children, colliders included.
        theScale.x *= -1;
        transform.localScale = theScale;
    }

    public IEnumerator Taunt()
    {
        // Check the random chance of taunting.
        float tauntChance = Random.Range(0f, 100f);
        // The taunt plays only when the roll exceeds tauntProbability, so a higher value means
        // fewer taunts. At 100 it never plays.
        if (tauntChance > tauntProbability)
        {
            // Wait for tauntDelay number of seconds.
            yield return new WaitForSeconds(tauntDelay);

            // If there is no clip currently playing.
            if (!GetComponent<AudioSource>().isPlaying)
            {
                // Choose a random, but different taunt.
                tauntIndex = TauntRandom();

                // Play the new taunt.
                GetComponent<AudioSource>().clip = taunts[tauntIndex];
                GetComponent<AudioSource>().Play();
            }
        }
    }

    int TauntRandom()
    {
        // With fewer than two taunts there is no different one to choose.
        if (taunts.Length < 2)
            return 0;

        // Choose a random index of the taunts array.
        int i = Random.Range(0, taunts.Length);

        // If it's the same as the previous taunt...
        if (i == tauntIndex)
            // ... try another random taunt.
            return TauntRandom();
        else
            // Otherwise return this index.
            return i;
    }


    /// <summary>
    /// Each hit restarts the full damage timer, so repeated hits extend the flicker.
    /// </summary>
    public void ReceiveDamage()
    {
        isBeingHit = true;
        currentDamageCounter = damageCounter;
    }



}
