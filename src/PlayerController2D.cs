/*
 * Drives a 2D character from input callbacks. OnMove stores the horizontal axis and flips facing,
 * and FixedUpdate turns that stored value into Rigidbody velocity. OnJump launches only while
 * grounded, and OnAttack runs a timed coroutine that raises the "attack" animator flag and plays a
 * random clip. Grounding is set by collisions from above and cleared only when the remembered
 * ground object is left.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Audio;
using System.Collections;

public class PlayerController2D : MonoBehaviour
{
    public float moveSpeed = 6f;
    public float stopSmooth = 10f;
    public float jumpForce = 12f;
    public float attackDuration = 0.15f;

    public AudioClip attackSound1;
    public AudioClip attackSound2;
    public AudioClip attackSound3;
    public AudioClip attackSound4;

    public AudioMixerGroup fxMixerGroup; 
    private Coroutine attackRoutine;

    Rigidbody2D rb;
    Animator anim;
    AudioSource audioSource;

    float startScaleX;
    float horizontal;
    bool isGrounded = true;
    GameObject ground;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        // Stored as a magnitude, so the sign of localScale.x alone expresses which way the
        // character faces.
        startScaleX = Mathf.Abs(transform.localScale.x);

        // Získání AudioSource
        audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }

        // Přiřazení mixer grupy přímo v kódu
        audioSource.outputAudioMixerGroup = fxMixerGroup;
        Debug.Log("Mixer group: " + audioSource.outputAudioMixerGroup);
    }

    // ---- INPUT EVENTS ----
    public void OnMove(InputValue value)
    {
        horizontal = value.Get<Vector2>().x;

        anim.SetBool("walk", horizontal != 0);

        // Zero input changes neither scale branch, so the character keeps its last facing.
        if (horizontal > 0)
            transform.localScale = new Vector3(startScaleX, transform.localScale.y, transform.localScale.z);
        else if (horizontal < 0)
            transform.localScale = new Vector3(-startScaleX, transform.localScale.y, transform.localScale.z);
    }

    public void OnJump(InputValue value)
    {
        if (!value.isPressed) return;

        if (isGrounded)
        {
            // Horizontal velocity is kept and only the vertical component is replaced; isGrounded
            // then stays false until a landing collision sets it again.
            rb.linearVelocity = new Vector2(rb.linearVelocity.x, jumpForce);
            anim.SetBool("jump", true);
            isGrounded = false;
        }
    }

    public void OnAttack(InputValue value)
    {
        if (!value.isPressed) return;

        // Stopping the earlier routine keeps its pending reset from clearing the "attack" flag
        // partway through the new attack.
        if (attackRoutine != null)
            StopCoroutine(attackRoutine);

        attackRoutine = StartCoroutine(AttackCoroutine());
    }

    IEnumerator AttackCoroutine()
    {
        anim.SetBool("attack", true);

        // Přehrání random útočného zvuku se správnou mixer grupou
        PlayRandomAttackSound();

        yield return new WaitForSeconds(attackDuration);

        anim.SetBool("attack", false);
    }

    void PlayRandomAttackSound()
    {
        AudioClip[] attackSounds = new AudioClip[] 
        { 
            attackSound1, 
            attackSound2, 
            attackSound3, 
            attackSound4 
        };

        // Filtruj prázdné klipy
        System.Collections.Generic.List<AudioClip> availableClips = new System.Collections.Generic.List<AudioClip>();
        // Unassigned slots are skipped, so with no clips assigned the attack is silent.
        foreach (var clip in attackSounds)
        {
            if (clip != null)
                availableClips.Add(clip);
        }

        if (availableClips.Count > 0)
        {
            // The int overload of Range excludes its upper bound, so the index always falls inside
            // the list.
            int randomIndex = Random.Range(0, availableClips.Count);
            audioSource.volume = 0.5f; // Nastavte hlasitost
            audioSource.PlayOneShot(availableClips[randomIndex]);
        }
    }

    void FixedUpdate()
    {
        // With no input, horizontal speed decays instead of stopping at once. With stopSmooth 10
        // and a 0.02 s step, each step keeps 80%, so 5 becomes 4 and then 3.2.
        if (horizontal != 0)
            rb.linearVelocity = new Vector2(horizontal * moveSpeed, rb.linearVelocity.y);
        else
            rb.linearVelocity = new Vector2(Mathf.Lerp(rb.linearVelocity.x, 0, stopSmooth * Time.fixedDeltaTime), rb.linearVelocity.y);
    }

    // ---- DETECTING GROUND ----
    void OnCollisionEnter2D(Collision2D collision)
    {
        // Only the first contact is checked. A normal with y above 0.5 means a surface tilted less
        // than 60 degrees from flat, so walls and ceilings do not ground the player.
        if (collision.contacts[0].normal.y > 0.5f)
        {
            isGrounded = true;
            ground = collision.gameObject;
            anim.SetBool("jump", false);
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        // Leaving the ground that was landed on (e.g. walking off an edge) ends grounding; leaving
        // a wall does not.
        if (collision.gameObject == ground)
            isGrounded = false;
    }
}
