/*
 * Runs one spinning top in the arena. It is steered either by the player's mouse drag or by an AI
 * routine, and this code also handles its growth, rage boost, collisions and destruction. Init
 * sets up each life; for AI it starts a coroutine that calls StartForce 3 s later. SpinnerUpdate
 * and SpinnerFixedUpdate are public and are not Unity message methods, so they run only when
 * something else calls them: the first turns a drag into beginVector, endVector and touchBegan,
 * and the second turns those into velocity or runs AI3 toward target. Collisions push the other
 * body, make this spinner the other's killer, and call ChangeAIType. In Crown mode a hit can also
 * Break the loser, and hitting ground or leaving the "out" trigger breaks the spinner itself.
 * Break updates the shared PlayersManager lists and, for the current player, runs the revive or
 * death flow through CheckRevive and ShowReviveVideoCheck.
 */
using UnityEngine;
using Cinemachine;
using System.Collections;
using System;
using MoreMountains.NiceVibrations;
using UnityEngine.UI;
using DG.Tweening;
//! Spinner Class
public class Spinner : MonoBehaviour
{
    #region enums
    /// <summary>
    /// AI3 switches on these values; for clumpsy it does nothing. ChangeAIType only ever assigns
    /// offansive, aggresive, aggresive2 or center.
    /// </summary>
    public enum AIType { aggresive, offansive, defansive, clumpsy, aggresive2, center };
    public enum ControllerType { player, AI };
    #endregion
    #region fields
    /// <summary>
    /// Display name copied into nameHolder by Init, and reported as the killer name when this
    /// spinner eliminates the current player.
    /// </summary>
    public string _name;
    /// <summary>
    /// Break sets this to the count of players still listed before removal, so with 4 spinners
    /// left, the one breaking now gets rank 4.
    /// </summary>
    public int rank;
    public bool inRageMode;
    /// <summary>
    /// Counts seconds of rage charge in SpinnerFixedUpdate; ChangeAIType sets it back to 0 and
    /// clears inRageMode.
    /// </summary>
    public float rageTimer;
    public SpinnerProduct.SpinnerType spinnerType;
    public ControllerType controllerType;
    public AIType aiType;
    /// <summary>
    /// The type given at Init. ChangeAIType and rage activation compare against it to decide how
    /// far speed moves away from baseSpeed.
    /// </summary>
    public AIType baseType;
    /// <summary>
    /// AI3 reads target.position on every step it runs, so an AI needs a target assigned before
    /// canMove lets it steer.
    /// </summary>
    public Transform target;
    /// <summary>
    /// The last spinner whose collision callback touched this one. It is credited with experience
    /// when this spinner falls onto ground or leaves the "out" trigger, however long ago that hit
    /// was.
    /// </summary>
    public Spinner killer;
    /// <summary>
    /// Five growth steps: each size is 1.4 times the one before and each camera value about 1.1
    /// times, the same factors UpdateExp applies per point of experience.
    /// </summary>
    public float[] playerSizes = { 1.0f, 1.4f, 1.96f, 2.75f, 3.85f };
    public float[] cameraSizes = { 39.93f, 43.93f, 48.31f, 53.14f, 58.46f };
    public TextMesh nameHolder;
    /// <summary>
    /// Raised to at least 1 on both sides at a spinner hit. It scales the burst size, the Crown
    /// break threshold, the break score and the knockback push.
    /// </summary>
    public int experience;
    /// <summary>
    /// touchBegan latches once a held drag has moved far enough, and beginDragging is true while
    /// the button is held; releasing clears both.
    /// </summary>
    public bool touchBegan = false;
    public bool beginDragging = false;
    /// <summary>
    /// Gate for all steering. Short coroutines clear it and set it back so that impulses are not
    /// overwritten by MoveSpinner.
    /// </summary>
    public bool canMove = false;
    /// <summary>
    /// Read by AI2 to choose its hill behaviour; this class does not set it.
    /// </summary>
    public bool onTopOfTheHill = false;
    public Color playerColor = new Color();
    public TrailRenderer trail;
    public Vector2 beginVector;
    public Vector2 endVector;
    public Vector2 direction;
    public Rigidbody rb;
    public SphereCollider sphere;
    public Transform spinner;
    public SpinnerRoot spinnerRoot;
    public GameObject particleBurst;
    public GameObject particleFloor;
    public GameObject particleBody;
    public GameObject particleRage;
    public GameObject particleMenu;
    public GameObject particleSpin;
    public Transform crownRoot;
    public bool hasCrown = false;
    /// <summary>
    /// Base knockback impulse. It is reset to 8 on each hit unless physicsChange is on, when
    /// UpdateExp grows it instead.
    /// </summary>
    float forceAmount = 8f;
    /// <summary>
    /// Seconds of charge before rage starts; the fill bar shows rageTimer / 5, so 2.5 s reads 0.5.
    /// </summary>
    private readonly float rageSec = 5f;
    /// <summary>
    /// Relative collision speed a hit must exceed in Crown mode before a break is considered. Init
    /// sets it to 29.25 or 29 times speedMultipier.
    /// </summary>
    public float threshold = 0f;
    public bool isBroken = false;
    public float speed = 0f;
    /// <summary>
    /// The speed left after Init's per-type scaling. Rage reset and ChangeAIType restore or double
    /// it, and UpdateExp shrinks it when physicsChange is on.
    /// </summary>
    public float baseSpeed = 0f;
    [Range(0, 1)]
    public float speedMultipier = 0f;
    /// <summary>
    /// Kept so SpawnWithDelay can respawn an AI at the place it first appeared.
    /// </summary>
    public Vector3 startPosition;
    public Vector3 mouseDelta;
    Spinner enemy;
    Vector2 offset;
    Vector3 targetVelocity;
    /// <summary>
    /// Scratch values refreshed at the start of each AI routine: p_d is the steering vector, s_ex_y
    /// and t_ex_y are the two positions with y set to 0, s_d_t is their horizontal distance and
    /// p_d_c is p_d capped to length 1.
    /// </summary>
    Vector3 p_d;
    Vector3 s_ex_y;
    Vector3 t_ex_y;
    float s_d_t;
    Vector3 p_d_c;
    int playerIndex;
    int redrawIndex;
    Vector3 plusOneSpawnPosition;
    float multi;
    /// <summary>
    /// Set in Break just before CheckRevive, then read by PlayerDies.
    /// </summary>
    string killerName;
    ContactPoint contact;
    float m_speed;
    float e_speed;
    GameObject tempBurst;
    ContactPoint bounceContact;
    int NextAITypeID;
    /// <summary>
    /// The fire trail's RageParticle, created on the first rage and replayed on later ones instead
    /// of being created again.
    /// </summary>
    RageParticle rageParticleSystem;
    #endregion
    #region BasicRegion
    /// <summary>
    /// Resets per-life state and configures the spinner for its controller. speed is multiplied in
    /// place by speedMultipier, so it must hold the unscaled value when Init is called. For AI it
    /// is then cut by type: speed 20 with multiplier 0.5 becomes 10, then 3.2 for offansive or a
    /// random 6.5 to 7 for aggresive. baseSpeed records the result. When spinnerRoot.colorChange is
    /// off, playerColor keeps its previous value and that value is what gets applied.
    /// </summary>
    public void Init(string Setname, ControllerType cType, AIType aType, Vector3 pos, Color matColor, bool move)
    {
        touchBegan = false;
        speed = speed * speedMultipier;
        canMove = move;
        hasCrown = false;
        onTopOfTheHill = false;
        _name = Setname;
        controllerType = cType;
        aiType = aType;
        baseType = aType;
        nameHolder.text = _name;
        startPosition = pos;
        rageTimer = 0;
        // Color to SET
        if (spinnerRoot.colorChange)
        {
            playerColor = matColor;
        }
        if (controllerType == ControllerType.AI)
        {
            threshold = 29.25f * speedMultipier;
            // AIStart waits 3 s before StartForce, and rb is fetched further down in this same
            // call, well before then.
            StartCoroutine(AIStart());
            // In Crown mode an AI chases the crown, or the spinner transform of its king once it
            // has an owner. Outside Crown, only clumpsy gets a target here (the hill top); other
            // types keep their current target until PickATarget runs.
            if (Singleton<GameManager>.Instance.gameMode == GameManager.GameMode.Crown)
            {
                if (!Crown.current.hasOwner)
                {
                    target = Crown.current.transform;
                }
                else
                {
                    target = Crown.current.king.spinner;
                }
            }
            else if (aiType == AIType.clumpsy)
            {
                target = Hill.current.top.transform;
            }
            switch (aiType)
            {
                case AIType.aggresive:
                    speed = UnityEngine.Random.Range(speed * 0.65f, speed * 0.7f);
                    break;
                case AIType.offansive:
                    speed *= 0.32f;
                    break;
                case AIType.defansive:
                    speed *= 0.65f;
                    break;
                case AIType.clumpsy:
                    speed *= 0.65f;
                    break;
                case AIType.aggresive2:
                    speed = UnityEngine.Random.Range(speed * 0.65f, speed * 0.7f);
                    break;
                case AIType.center:
                    speed *= 0.32f;
                    break;
                default:
                    break;
            }
            baseSpeed = speed;
        }
        else
        {
            // The player hides its name label and gameplay particles and shows the menu particle;
            // StartForce swaps them back.
            threshold = 29f * speedMultipier;
            nameHolder.gameObject.GetComponent<MeshRenderer>().enabled = false;
            baseSpeed = speed;
            if (particleBody != null)
            {
                particleBody.gameObject.SetActive(false);
            }
            if (particleFloor != null)
            {
                particleFloor.gameObject.SetActive(false);
            }
            if (particleSpin != null)
            {
                particleSpin.gameObject.SetActive(false);
            }
            if (particleMenu != null)
            {
                particleMenu.gameObject.SetActive(true);
            }
        }
        // Components are fetched here, after the branches above, so nothing earlier in Init may
        // use rb, sphere or trail.
        rb = GetComponent<Rigidbody>();
        sphere = GetComponent<SphereCollider>();
        trail = GetComponent<TrailRenderer>();
        isBroken = false;
        spinnerRoot.Init(playerColor);
        trail.material.SetColor("_Color", playerColor);
    }
    /// <summary>
    /// aggresive2 chases the current player while that spinner is unbroken. center aims at the
    /// arena's crown position. Any other type, like aggresive2 once the player is broken, draws a
    /// random entry from players and redraws while the draw lands on itself, so the loop ends only
    /// if players holds some other spinner.
    /// </summary>
    public void PickATarget()
    {
        // code to allow AI to choose a player as a target
        if (aiType != AIType.aggresive2)
        {
            if (aiType != AIType.center)
            {
                playerIndex = UnityEngine.Random.Range(0, Singleton<PlayersManager>.Instance.players.Count);
                target = Singleton<PlayersManager>.Instance.players[playerIndex].transform;
                while (target == gameObject.transform)
                {
                    redrawIndex = UnityEngine.Random.Range(0, Singleton<PlayersManager>.Instance.players.Count);
                    target = Singleton<PlayersManager>.Instance.players[redrawIndex].transform;
                }
            }
            else
            {
                target = Arena.current.crownPosition;
            }
        }
        else
        {
            if (!Singleton<PlayersManager>.Instance.currentPlayer.gameObject.GetComponent<Spinner>().isBroken)
            {
                target = Singleton<PlayersManager>.Instance.currentPlayer.transform;
            }
            else
            {
                playerIndex = UnityEngine.Random.Range(0, Singleton<PlayersManager>.Instance.players.Count);
                target = Singleton<PlayersManager>.Instance.players[playerIndex].transform;
                while (target == gameObject.transform)
                {
                    redrawIndex = UnityEngine.Random.Range(0, Singleton<PlayersManager>.Instance.players.Count);
                    target = Singleton<PlayersManager>.Instance.players[redrawIndex].transform;
                }
            }
        }
    }
    public void ChangeSpeed()
    {
        StartCoroutine(ChangeSpeedEnum());
    }
    /// <summary>
    /// Captures speed, sets it to speed * 2 * speedMultipier for 5 s, then restores the captured
    /// value. With speed 10 and multiplier 0.5 it stays at 10. Any change made to speed during the
    /// wait, such as a rage reset, is overwritten at the end.
    /// </summary>
    IEnumerator ChangeSpeedEnum()
    {
        float defaultSpeed = speed;
        speed = speed * 2f * speedMultipier;
        yield return new WaitForSeconds(5f);
        speed = defaultSpeed;
    }
    /// <summary>
    /// Reapplies the colour to the parts and the trail; trail must already have been fetched by
    /// Init.
    /// </summary>
    public void SetColor(Color sColor)
    {
        playerColor = sColor;
        spinnerRoot.Init(sColor);
        trail.material.SetColor("_Color", sColor);
    }
    /// <summary>
    /// Lockout of 0.3 s. Overlapping lockouts are not cancelled, so whichever finishes first sets
    /// canMove true, even if a longer one is still waiting.
    /// </summary>
    IEnumerator SwitchCanMove()
    {
        if (gameObject.activeInHierarchy)
        {
            canMove = false;
            yield return new WaitForSeconds(0.3f);
            canMove = true;
        }
        yield return null;
    }
    /// <summary>
    /// Same lockout stretched by extraDelay; OnCollisionEnter passes enemy experience / 20.
    /// </summary>
    IEnumerator SwitchCanMove3(float extraDelay)
    {
        if (gameObject.activeInHierarchy)
        {
            canMove = false;
            yield return new WaitForSeconds(0.3f + extraDelay);
            canMove = true;
        }
        yield return null;
    }
    /// <summary>
    /// Shortest lockout, 0.1 s.
    /// </summary>
    IEnumerator SwitchCanMove2()
    {
        if (gameObject.activeInHierarchy)
        {
            canMove = false;
            yield return new WaitForSeconds(0.1f);
            canMove = true;
        }
        yield return null;
    }
    /// <summary>
    /// Adds exp and, for the player, spawns a "+exp" label 100 pixels above the spinner's screen
    /// position. Growth is checked once against the current scale but multiplies by 1.4^exp.
    /// Starting from scale 1 with single points, the scale goes 1.4, 1.96, 2.74, 3.84 and then
    /// stops, because 3.84 * 1.4 exceeds 5.
    /// </summary>
    public void UpdateExp(int exp = 1)
    {
        experience += exp;
        // player score animation
        if (controllerType == ControllerType.player)
        {
            plusOneSpawnPosition = RectTransformUtility.WorldToScreenPoint(Camera.main, spinner.position);
            GameObject plusOne = Instantiate(Singleton<GameManager>.Instance.plusOne, new Vector3(plusOneSpawnPosition.x, plusOneSpawnPosition.y + 100f, plusOneSpawnPosition.z), Quaternion.identity, Singleton<MenuManager>.Instance.inGameCanvas.transform);
            plusOne.GetComponent<Text>().text = "+" + exp;
        }
        // With physicsChange on, each call raises knockback by 30% and lowers speed and baseSpeed
        // by 5%: force goes 8, 10.4, 13.52.
        if (Singleton<SettingsManager>.Instance.physicsChange)
        {
            forceAmount *= 1.3f;
            speed *= 0.95f;
            baseSpeed *= 0.95f;
        }
        // spin size and camera distance will change
        if (transform.localScale.x * 1.4f < 5f)
        {
            transform.localScale *= Mathf.Pow(1.4f, exp);
            if (controllerType == ControllerType.player)
            {
                // The camera distance grows by 1.1^exp only alongside a scale change, so it stops
                // growing when the spinner stops growing.
                Singleton<GameManager>.Instance.vCam.GetCinemachineComponent<CinemachineFramingTransposer>().m_CameraDistance *= Mathf.Pow(1.1f, exp);
            }
        }
    }
    /// <summary>
    /// Reads input only for the player and only in the inGame state. beginVector and mouseDelta
    /// record the press once; on later frames touchBegan latches when the pointer is more than 0.05
    /// of the viewport away from the press, and endVector follows the pointer.
    /// </summary>
    public void SpinnerUpdate()
    {
        if (Singleton<GameManager>.Instance.gameState != GameManager.GameState.inGame)
        {
            return;
        }
        if (controllerType == ControllerType.player)
        {
            if (Input.GetMouseButton(0))
            {
                if (!beginDragging)
                {
                    beginVector = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -2505f));
                    mouseDelta = Camera.main.ScreenToViewportPoint(Input.mousePosition);
                    beginDragging = true;
                }
                else if (beginDragging)
                {
                    touchBegan |= Mathf.Abs((Camera.main.ScreenToViewportPoint(Input.mousePosition) - mouseDelta).magnitude) > 0.05f;
                    endVector = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -2505f));
                }
            }
            else
            {
                touchBegan = false;
                beginDragging = false;
            }
        }
    }
    /// <summary>
    /// Charges and fires rage, then steers. For the player, the drag becomes velocity; for an AI
    /// with canMove set, AI3 runs. Nothing happens outside the inGame state.
    /// </summary>
    public void SpinnerFixedUpdate()
    {
        if (Singleton<GameManager>.Instance.gameState != GameManager.GameState.inGame)
        {
            return;
        }
        // The charge only runs while rage is enabled and not already active, and only the player's
        // fill bar is updated.
        if (Singleton<SettingsManager>.Instance.rageOn && !inRageMode)
        {
            if (rageTimer <= rageSec)
            {
                rageTimer += Time.deltaTime;
                if (controllerType == ControllerType.player)
                {
                    Singleton<MenuManager>.Instance.rageFiller.fillAmount = rageTimer / rageSec;
                }
            }
            else
            {
                // Rage multiplies speed by rageSpeed. An AI also switches to aggresive, and if its
                // base is offansive or center, speed is set to baseSpeed * 2, replacing the
                // multiplied value.
                inRageMode = true;
                speed *= Singleton<SettingsManager>.Instance.rageSpeed;
                if (controllerType == ControllerType.player)
                {
                    Singleton<GameManager>.Instance.RemoteHaptic();
                    Singleton<MenuManager>.Instance.rageFiller.fillAmount = 1f;
                    Singleton<MenuManager>.Instance.RageAnimationPlay();
                }
                else
                {
                    aiType = AIType.aggresive;
                    if (baseType == AIType.offansive || baseType == AIType.center) {
                        speed = baseSpeed * 2;
                    }
                }
                // A shock effect is spawned on every rage activation, parented to the spinner.
                GameObject tempShock = Instantiate(Singleton<PlayersManager>.Instance.rageNuke, spinner.position, Quaternion.identity, spinner);
                tempShock.GetComponent<RageParticle>().Init(playerColor);
                if (particleRage == null && rageParticleSystem == null)
                {
                    particleRage = Instantiate(Singleton<PlayersManager>.Instance.rageFireTrail, spinner.position, Quaternion.identity, spinner);
                    rageParticleSystem = particleRage.GetComponent<RageParticle>();
                    rageParticleSystem.Init(playerColor);
                }
                else
                {
                    rageParticleSystem.mainParticle.Play();
                }
            }
        }
        if (controllerType == ControllerType.player)
        {
            if (touchBegan)
            {
                if (canMove)
                {
                    // The drag vector is clamped to length 1, reversed, and mapped from screen x/y
                    // to world x/z at 1.2 times speed. A drag of (2, 0) gives velocity x = -1.2 *
                    // speed, and short drags give proportionally less.
                    offset = endVector - beginVector;
                    direction = Vector2.ClampMagnitude(offset, 1f);
                    MoveSpinner(new Vector3(direction.x, 0, direction.y) * -1f * (speed * 1.2f));
                }
            }
            else
            {
                if (canMove)
                {
                    // With no active drag, horizontal velocity eases toward half of itself. At a
                    // deltaTime of 0.02 the factor is 0.01, so each step keeps 99.5% of it.
                    targetVelocity = new Vector3((rb.velocity.x / 2), rb.velocity.y, (rb.velocity.z / 2));
                    rb.velocity = Vector3.Lerp(rb.velocity, targetVelocity, 0.5f * Time.deltaTime);
                }
            }
        }
        else if (controllerType == ControllerType.AI && canMove)
        {
            AI3();
        }
    }
    // last version
    void AI3()
    {
        // The steering vector points from this spinner to the target, except for defansive, which
        // uses the sum of both positions. After clamping to length 1, the force stops depending on
        // distance beyond 1 unit, while s_d_t ignores height.
        p_d = (aiType == AIType.defansive) ? target.position + spinner.position : target.position - spinner.position;
        s_ex_y = new Vector3(spinner.position.x, 0, spinner.position.z);
        t_ex_y = new Vector3(target.transform.position.x, 0, target.transform.position.z);
        s_d_t = Vector3.Distance(s_ex_y, t_ex_y);
        p_d_c = Vector3.ClampMagnitude(p_d, 1f);
        // MoveAI adds acceleration, which builds up over steps, while MoveSpinner replaces
        // horizontal velocity at once. aggresive and aggresive2 accelerate at 1.25 * speed beyond
        // 20 units, then snap to 1.5 * speed within range. offansive uses factor 1.25 beyond 10
        // units and 0.75 within.
        switch (aiType)
        {
            case AIType.aggresive:
                if (s_d_t > 20f)
                {
                    MoveAI(new Vector3(p_d_c.x, 0, p_d_c.z) * speed * 1.25f);
                }
                else
                {
                    MoveSpinner(new Vector3(p_d_c.x, 0, p_d_c.z) * speed * 1.5f);
                }
                break;
            case AIType.offansive:
                multi = 0;
                if (s_d_t > 10f)
                {
                    multi = 1.25f;
                }
                else
                {
                    multi = 0.75f;
                }
                MoveAI(new Vector3(p_d_c.x, 0, p_d_c.z) * speed * multi);
                break;
            case AIType.defansive:
                MoveAI(new Vector3(p_d_c.x, 0, p_d_c.z) * speed * 1.25f);
                break;
            case AIType.clumpsy:
                break;
            case AIType.aggresive2:
                if (s_d_t > 20f)
                {
                    MoveAI(new Vector3(p_d_c.x, 0, p_d_c.z) * speed * 1.25f);
                }
                else
                {
                    MoveSpinner(new Vector3(p_d_c.x, 0, p_d_c.z) * speed * 1.5f);
                }
                break;
            case AIType.center:
                // only goes to Arena.current.crownPosition
                if (s_d_t < 11f && s_d_t >= 8f)
                {
                    MoveSpinner(new Vector3(p_d_c.x, 0, p_d_c.z) * speed * 2.5f);
                }
                else if (s_d_t >= 11f)
                {
                    MoveAI(new Vector3(p_d_c.x, 0, p_d_c.z) * speed * 0.5f);
                }
                else if (s_d_t < 8)
                {
                    MoveAI(new Vector3(p_d_c.x, 0, p_d_c.z) * speed * 0.5f);
                }
                break;
            default:
                break;
        }
    }
    // two version ago
    void AI2()
    {
        // Same setup as AI3 with different rules. aggresive sets velocity to speed scaled by 2.5 *
        // speedMultipier beyond 30 units and by 2.25 * speedMultipier under 10, and to plain speed
        // between. clumpsy contests the hill, and every other type accelerates at 1.25 * speed.
        p_d = (aiType == AIType.defansive) ? target.position + spinner.position : target.position - spinner.position;
        s_ex_y = new Vector3(spinner.position.x, 0, spinner.position.z);
        t_ex_y = new Vector3(target.transform.position.x, 0, target.transform.position.z);
        s_d_t = Vector3.Distance(s_ex_y, t_ex_y);
        p_d_c = Vector3.ClampMagnitude(p_d, 1f);
        if (aiType == AIType.aggresive)
        {
            if (s_d_t > 30f)
            {
                MoveSpinner(new Vector3(p_d_c.x, 0, p_d_c.z) * speed * (2.5f * speedMultipier));
            }
            else if (s_d_t < 10)
            {
                MoveSpinner(new Vector3(p_d_c.x, 0, p_d_c.z) * speed * (2.25f * speedMultipier));
            }
            else
            {
                MoveSpinner(new Vector3(p_d_c.x, 0, p_d_c.z) * speed);
            }
        }
        else if (aiType == AIType.clumpsy)
        {
            // if top spinner in hill
            if (onTopOfTheHill)
            {
                // if there is someone else in hill center then fight for the hill center
                if (Hill.current.onTopSpinners.Count > 0 && Hill.current.onTopSpinners[0] != this)
                {
                    target = Hill.current.onTopSpinners[0].transform;
                    MoveAI(new Vector3(p_d_c.x, 0, p_d_c.z) * speed * 2.5f);
                }
                // go for the hill center
                else if (Hill.current.onTopSpinners.Count == 0 || Hill.current.onTopSpinners == null)
                {
                    target = Hill.current.top.transform;
                    if (s_d_t > 0.75f)
                    {
                        MoveSpinner(new Vector3(p_d_c.x, 0, p_d_c.z) * speed * 2f);
                    }
                    else
                    {
                        MoveSpinner(new Vector3(p_d_c.x, 0, p_d_c.z) * speed * 3f);
                    }
                }
                // stay in the hill center
                else if (Hill.current.onTopSpinners.Count > 0 && Hill.current.onTopSpinners[0] == this)
                {
                    // The holder brakes its horizontal velocity toward zero to stay on the centre.
                    targetVelocity = new Vector3(0f, rb.velocity.y, 0f);
                    rb.velocity = Vector3.Lerp(rb.velocity, targetVelocity, 1f * Time.deltaTime);
                }
            }
            // if spinner doesnt on top of the hill
            else
            {
                // Off the hill in BattleRoyale, the spinner heads for the hill top at plain speed.
                // Otherwise, and within 3 units, speed is further scaled by speedMultipier.
                if (s_d_t > 3f)
                {
                    if (Singleton<GameManager>.Instance.gameMode == GameManager.GameMode.BattleRoyale)
                    {
                        target = Hill.current.top.transform;
                        MoveSpinner(new Vector3(p_d_c.x, 0, p_d_c.z) * speed);
                    }
                    else
                    {
                        MoveSpinner(new Vector3(p_d_c.x, 0, p_d_c.z) * speed * (1f * speedMultipier));
                    }
                }
                else
                {
                    MoveSpinner(new Vector3(p_d_c.x, 0, p_d_c.z) * speed * (1f * speedMultipier));
                }
            }
        }
        else
        {
            MoveAI(new Vector3(p_d_c.x, 0, p_d_c.z) * speed * 1.25f);
        }
    }
    // old version 
    void AI()
    {
        // Simplest rules: aggresive sets velocity at speed. clumpsy accelerates weakly (0.25 *
        // multiplier) within 6 units, snaps to speed * multiplier between 6 and 6.5, and
        // accelerates at 1.25 * multiplier beyond. Other types accelerate at speed.
        p_d = (aiType == AIType.defansive) ? target.position + spinner.position : target.position - spinner.position;
        s_ex_y = new Vector3(spinner.position.x, 0, spinner.position.z);
        t_ex_y = new Vector3(target.transform.position.x, 0, target.transform.position.z);
        s_d_t = Vector3.Distance(s_ex_y, t_ex_y);
        p_d_c = Vector3.ClampMagnitude(p_d, 1f);
        if (aiType == AIType.aggresive)
        {
            MoveSpinner(new Vector3(p_d_c.x, 0, p_d_c.z) * speed);
        }
        else if (aiType == AIType.clumpsy)
        {
            if (s_d_t < 6.5f)
            {
                if (s_d_t < 6f)
                {
                    MoveAI(new Vector3(p_d_c.x, 0, p_d_c.z) * (speed * (0.25f * speedMultipier)));
                }
                else if (s_d_t > 0.05f)
                {
                    MoveSpinner(new Vector3(p_d_c.x, 0, p_d_c.z) * speed * speedMultipier);
                }
            }
            else
            {
                MoveAI(new Vector3(p_d_c.x, 0, p_d_c.z) * speed * (1.25f * speedMultipier));
            }
        }
        else
        {
            MoveAI(new Vector3(p_d_c.x, 0, p_d_c.z) * speed);
        }
    }
    void MoveAI(Vector3 d)
    {
        // ForceMode.Acceleration ignores mass, so every spinner responds the same to a given
        // vector whatever its size.
        d.y = 0f;
        rb.AddForce(d, ForceMode.Acceleration);
    }
    IEnumerator AIStart()
    {
        // Delays an AI's launch by 3 s after Init.
        yield return new WaitForSeconds(3f);
        StartForce();
    }
    public void StartForce()
    {
        // Only the player gets the launch impulse, (0, 0.3, 1) * 30 * speedMultipier, which is (0,
        // 4.5, 15) at multiplier 0.5, and its menu particle is swapped for gameplay particles.
        // Both kinds then go through the 0.3 s lockout, after which canMove is true.
        if (controllerType == ControllerType.player)
        {
            rb.AddForce(new Vector3(0f, 0.3f, 1f) * 30f * speedMultipier, ForceMode.Impulse);
            if (particleBody != null)
            {
                particleBody.gameObject.SetActive(true);
            }
            if (particleFloor != null)
            {
                particleFloor.gameObject.SetActive(true);
            }
            if (particleSpin != null)
            {
                particleSpin.gameObject.SetActive(true);
            }
            if (particleMenu != null)
            {
                particleMenu.gameObject.SetActive(false);
            }
        }
        StartCoroutine(SwitchCanMove());
    }
    public void StopSpinner()
    {
        // A single damping step, not a loop. At a deltaTime of 0.02 the factor is 0.4, keeping 60%
        // of horizontal velocity; from a deltaTime of 0.05 up, Lerp clamps at 1 and stops it.
        // canMove stays false until something sets it again.
        canMove = false;
        targetVelocity = new Vector3(0f, rb.velocity.y, 0f);
        rb.velocity = Vector3.Lerp(rb.velocity, targetVelocity, 20f * Time.deltaTime);
    }
    public void PlaySpinner()
    {
        // Sets the shared game state, so input, physics steering and collisions resume for every
        // spinner, not only this one.
        Singleton<GameManager>.Instance.gameState = GameManager.GameState.inGame;
        canMove = true;
    }
    void MoveSpinner(Vector3 d)
    {
        // Keeps the current vertical velocity so gravity and ramps still act while horizontal
        // velocity is replaced.
        d.y = rb.velocity.y;
        rb.velocity = d;
    }
    /// <summary>
    /// Turns the spinner into debris once; isBroken stays set, so later calls do nothing. The
    /// bookkeeping below uses s, and every call in this class passes the breaking spinner itself as
    /// s.
    /// </summary>
    public void Break(Vector3 exPos, float expForce, Spinner s)
    {
        if (Singleton<GameManager>.Instance.gameState != GameManager.GameState.inGame)
        {
            return;
        }
        if (!isBroken)
        {
            if (particleBody != null)
            {
                particleBody.gameObject.SetActive(false);
            }
            if (particleFloor != null)
            {
                particleFloor.gameObject.SetActive(false);
            }
            if (particleSpin != null)
            {
                particleSpin.gameObject.SetActive(false);
            }
            if (particleMenu != null)
            {
                particleMenu.gameObject.SetActive(false);
            }
            if (particleRage != null)
            {
                particleRage.gameObject.SetActive(false);
            }
            trail.enabled = false;
            // Kinematic body and trigger collider stop it from colliding or being pushed while its
            // parts fly from exPos.
            rb.isKinematic = true;
            sphere.isTrigger = true;
            spinnerRoot.BreakParts(exPos, expForce);
            nameHolder.gameObject.SetActive(false);
            isBroken = true;
            // In BattleRoyale the spinner leaves the hill list, and in Crown mode it respawns
            // after a delay; only BattleRoyale continues to the match-end checks below.
            if (Singleton<GameManager>.Instance.gameMode == GameManager.GameMode.BattleRoyale)
            {
                Hill.current.onTopSpinners.Remove(s);
            }
            else if (Singleton<GameManager>.Instance.gameMode == GameManager.GameMode.Crown)
            {
                StartCoroutine(SpawnWithDelay(s));
            }
            // Rank is the count before removal, then the spinner moves from players to
            // spinnerChunks.
            s.rank = Singleton<PlayersManager>.Instance.players.Count;
            Singleton<PlayersManager>.Instance.spinnerChunks.Add(s.gameObject);
            Singleton<PlayersManager>.Instance.players.Remove(s.gameObject);
            if (Singleton<GameManager>.Instance.gameMode == GameManager.GameMode.BattleRoyale)
            {
                if (s.gameObject == Singleton<PlayersManager>.Instance.currentPlayer)
                {
                    Singleton<GameManager>.Instance.Vibrate(HapticTypes.Failure);
                    // A break with no recorded killer is reported as "self".
                    killerName = s.killer != null ? s.killer._name : "self";
                    CheckRevive(killerName, s.rank);
                }
                // When one spinner is left and it is the current player, the player has won: with
                // revive and showRevive on, the win goes through ShowReviveVideoCheck, otherwise
                // the match ends. If the survivor is someone else, the game ends and all spinners
                // stop. With more left, the others are told to pick targets again.
                if (Singleton<PlayersManager>.Instance.players.Count == 1)
                {
                    if (Singleton<PlayersManager>.Instance.players[0] == Singleton<PlayersManager>.Instance.currentPlayer)
                    {
                        if (Singleton<SettingsManager>.Instance.useRevive)
                        {
                            if (Singleton<AdsManager>.Instance.showRevive)
                            {
                                ShowReviveVideoCheck(true, s.rank);
                            }
                            else
                            {
                                Singleton<MenuManager>.Instance.ClosePlayerDiesInstantCanvas();
                                Singleton<GameManager>.Instance.EndMatch();
                            }
                        }
                        else
                        {
                            Debug.Log("No Revive");
                            Singleton<MenuManager>.Instance.ClosePlayerDiesInstantCanvas();
                            Singleton<GameManager>.Instance.EndMatch();
                        }
                    }
                    else
                    {
                        Singleton<GameManager>.Instance.gameState = GameManager.GameState.endGame;
                        Singleton<PlayersManager>.Instance.StopAllPlayers();
                    }
                }
                else
                {
                    Singleton<PlayersManager>.Instance.SendPickATargetMessage(s.spinner);
                }
            }
        }
    }
    /// <summary>
    /// Stores killer name and rank on AdsManager on every path. The revive canvas opens when a
    /// rewarded ad is ready, in-game revive is allowed, and either the match is a tournament or
    /// normalModeRevive is on. With no ad ready, VIP or remove-ads owners still get it, with the
    /// extra true flag. With showRevive set, the loss goes to ShowReviveVideoCheck, and every other
    /// case ends in PlayerDies.
    /// </summary>
    void CheckRevive(string killerName, int rank)
    {
        Singleton<AdsManager>.Instance.killername = killerName;
        Singleton<AdsManager>.Instance.spinnerRank = rank;
        if (Singleton<SettingsManager>.Instance.useRevive)
        {
            if (!Singleton<AdsManager>.Instance.showRevive)
            {
                if (Singleton<AdsManager>.Instance.IsRewardedReady())
                {
                    if (Singleton<ProgressManager>.Instance.canReviveInGame)
                    {
                        if (Singleton<TournamentManager>.Instance.isTournamentMatch)
                        {
                            Singleton<MenuManager>.Instance.OpenReviveCanvas(killerName, rank);
                        }
                        else
                        {
                            if (Singleton<SettingsManager>.Instance.normalModeRevive)
                            {
                                Singleton<MenuManager>.Instance.OpenReviveCanvas(killerName, rank);
                            }
                            else
                            {
                                PlayerDies(rank);
                            }
                        }
                    }
                    else
                    {
                        PlayerDies(rank);
                    }
                }
                else
                {
                    if (Singleton<DataManager>.Instance.GetIsVIP() || Singleton<DataManager>.Instance.GetHasPurchasedRemoveAds())
                    {
                        Singleton<MenuManager>.Instance.OpenReviveCanvas(killerName, rank, true);
                    }
                    else
                    {
                        PlayerDies(rank);
                    }
                }
            }
            else
            {
                ShowReviveVideoCheck(false, rank);
            }
        }
        else
        {
            Debug.Log("No Revive");
            PlayerDies(rank);
        }
    }
    /// <summary>
    /// Only on Android or iPhone do non-premium players get the rewarded video, with win passed
    /// through. Everywhere else, and for premium players, a win ends the match and a loss calls
    /// PlayerDies; the two premium branches differ only in their log text.
    /// </summary>
    void ShowReviveVideoCheck(bool win, int rank)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (!Singleton<DataManager>.Instance.GetIsVIP() && !Singleton<DataManager>.Instance.GetHasPurchasedRemoveAds())
            {
                Debug.Log("##### Revive video not shown in Editor mode but player doesnot have premium or no ads");
                Debug.Log("##### Revive Video will be shown here for lose");
                Singleton<AdsManager>.Instance.ShowRewarded(" ", false, null, false, false, true, win);
            }
            else
            {

                Debug.Log("##### Revive video not shown in Editor mode but player doesnot have premium or no ads");
                if (win)
                {
                    Singleton<MenuManager>.Instance.ClosePlayerDiesInstantCanvas();
                    Singleton<GameManager>.Instance.EndMatch();
                }
                else
                {
                    PlayerDies(rank);
                }
            }
        }
        else
        {
            if (win)
            {
                if (!Singleton<DataManager>.Instance.GetIsVIP() && !Singleton<DataManager>.Instance.GetHasPurchasedRemoveAds())
                {
                    Debug.Log("##### Revive video not shown in Editor mode but player doesnot have premium or no ads");
                    Singleton<MenuManager>.Instance.ClosePlayerDiesInstantCanvas();
                    Singleton<GameManager>.Instance.EndMatch();
                }
                else
                {
                    Debug.Log("##### Revive video not shown in Editor mode but player has premium or no ads");
                    Singleton<MenuManager>.Instance.ClosePlayerDiesInstantCanvas();
                    Singleton<GameManager>.Instance.EndMatch();
                }
            }
            else
            {
                if (!Singleton<DataManager>.Instance.GetIsVIP() && !Singleton<DataManager>.Instance.GetHasPurchasedRemoveAds())
                {
                    Debug.Log("##### Revive video not shown in Editor mode but player doesnot have premium or no ads");
                    PlayerDies(rank);
                }
                else
                {
                    Debug.Log("##### Revive video not shown in Editor mode but player has premium or no ads");
                    PlayerDies(rank);
                }
            }
        }
    }
    /// <summary>
    /// This reads the killerName field set in Break, not a parameter, so Break must assign it
    /// first. The first argument to SetEndGameProgress is always 0 here.
    /// </summary>
    void PlayerDies(int rank)
    {
        Singleton<ProgressManager>.Instance.SetEndGameProgress(0, Singleton<MenuManager>.Instance.KillCount);
        Singleton<MenuManager>.Instance.CloseInGameCanvas();
        Singleton<MenuManager>.Instance.OpenPlayerDiesInstantCanvas(killerName, rank.ToString());
    }
    /// <summary>
    /// Callback passed to ReSpawnCountDown: it spawns the player again and launches it with
    /// StartForce on the new current player.
    /// </summary>
    void OnSpawnPlayer()
    {
        Singleton<GameManager>.Instance.SpawnPlayer(false, 1f, 0);
        Singleton<PlayersManager>.Instance.currentPlayer.GetComponent<Spinner>().StartForce();
    }
    /// <summary>
    /// The player's countdown starts at once. An AI is spawned again after 1 s from the broken
    /// spinner's start position, name and colour, using its current aiType rather than baseType.
    /// </summary>
    IEnumerator SpawnWithDelay(Spinner s)
    {
        if (s.controllerType == ControllerType.player)
        {
            Singleton<GameManager>.Instance.ReSpawnCountDown(OnSpawnPlayer);
        }
        yield return new WaitForSeconds(1f);
        if (s.controllerType == ControllerType.AI)
        {
            Singleton<GameManager>.Instance.SpawnAI(s.startPosition, s._name, s.controllerType, s.aiType, s.playerColor, false);
        }
    }
    #endregion
    #region col/trigger
    /// <summary>
    /// Unity sends this to both spinners in a hit, so each side runs it once: each pushes the
    /// other, names itself the other's killer and rerolls its own AI type.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        // Check on GameState
        if (Singleton<GameManager>.Instance.gameState != GameManager.GameState.inGame)
        {
            return;
        }

        // Spinner to Spinner Collision
        if (collision.gameObject.GetComponent<Spinner>())
        {
            // Only the first contact point is used. Experience is raised to at least 1 on both
            // sides so the scaling below never starts from 0.
            contact = collision.contacts[0];
            enemy = collision.transform.gameObject.GetComponent<Spinner>();
            experience = experience == 0 ? 1 : experience;
            enemy.experience = enemy.experience == 0 ? 1 : enemy.experience;
            m_speed = Mathf.Abs(rb.velocity.magnitude);
            e_speed = Math.Abs(enemy.rb.velocity.magnitude);
            // Crown Game Seting
            bool turnToEnemy = false;
            if (Singleton<GameManager>.Instance.gameMode == GameManager.GameMode.Crown)
            {
                // A defansive crown holder turns toward whoever hits it, once ChangeAIType below
                // has drawn its new type.
                if (aiType == AIType.defansive && hasCrown)
                {
                    turnToEnemy = true;
                }
            }
            // Play Particle by Speed
            if (m_speed > e_speed)
            {
                tempBurst = Instantiate(particleBurst, contact.point, Quaternion.identity);
                tempBurst.transform.localScale = (Vector3.one * 2f) * (1f + (experience / 10f));
            }
            // Crown Game Collision Trigger
            if (Singleton<GameManager>.Instance.gameMode == GameManager.GameMode.Crown)
            {
                // The break needs relative speed above threshold * (1 + experience / 9): with
                // threshold 14.5 and experience 9 that is 29. A player who is not dragging loses a
                // quarter of its speed from the score and the AI gains a quarter of its own. The
                // two callbacks compute mirrored scores, so only the higher-scoring side breaks
                // the other, with force e_speed / 1.7.
                if (collision.relativeVelocity.magnitude > threshold * (1f + (experience / 9f)))
                {
                    if (controllerType == ControllerType.player && enemy.controllerType == ControllerType.AI)
                    {
                        m_speed = touchBegan ? m_speed : m_speed - (speed / 4);
                        e_speed = touchBegan ? e_speed : e_speed + (enemy.speed / 4);
                    }
                    else if (controllerType == ControllerType.AI && enemy.controllerType == ControllerType.player)
                    {
                        m_speed = enemy.touchBegan ? m_speed : m_speed + (speed / 4);
                        e_speed = enemy.touchBegan ? e_speed : e_speed - (enemy.speed / 4);
                    }
                    m_speed += experience;
                    e_speed += enemy.experience;
                    if (m_speed > e_speed)
                    {
                        UpdateExp();
                        enemy.Break(contact.point, e_speed / 1.7f, enemy);
                        if (controllerType == ControllerType.player)
                        {
                            Singleton<MenuManager>.Instance.KillCount++;
                        }
                    }
                }
            }
            // Force and movement block
            // This blocks steering so that MoveSpinner, which overwrites velocity, cannot cancel
            // the push this spinner gets from the other spinner's callback. The lockout is 0.3 s
            // plus a twentieth of the enemy's experience, so 0.8 s at 10.
            StartCoroutine(SwitchCanMove3(enemy.experience / 20f));
            // default force amount changer 8f
            forceAmount = Singleton<SettingsManager>.Instance.physicsChange ? forceAmount : 8f;
            // Rage multiplies the push by rageForce when both rage is enabled and active.
            float push = Singleton<SettingsManager>.Instance.rageOn && inRageMode ? forceAmount * Singleton<SettingsManager>.Instance.rageForce : forceAmount;
            // By operator precedence this adds experience / 20 to the push, not the gap: push 8
            // with experience 6 against 3 gives 8.3, and against an enemy of 10 it gives 8 - 0.5 =
            // 7.5.
            if (experience > enemy.experience)
            {
                push = push * 1f + experience / 20f;
            }
            else if (experience < enemy.experience)
            {
                push = push * 1f - enemy.experience / 20f;
            }
            // The impulse goes to the other body along the contact normal, flattened to the ground
            // plane.
            collision.transform.GetComponent<Rigidbody>().AddForce(new Vector3(-contact.normal.x * push, 0f, -contact.normal.z * push), ForceMode.Impulse);
            // Change killer
            ChangeKiller(enemy);
            ChangeAIType();
            if (turnToEnemy)
            {
                target = enemy.transform;
            }
        }
        // Break on ground collision
        if (collision.gameObject.CompareTag("ground"))
        {
            // A fall credits the last recorded hitter with experience, and with a kill count if
            // that hitter is the player.
            if (killer != null)
            {
                killer.UpdateExp();
                if (killer.controllerType == ControllerType.player)
                {
                    Singleton<MenuManager>.Instance.KillCount++;
                }
            }
            Break(spinner.position, 10f, this);
        }


        // Bounce walls lock steering for 0.3 s so MoveSpinner cannot cancel the push: 5 along the
        // normal here, 9 for maxbounce.
        if (collision.gameObject.CompareTag("bounce") && Singleton<GameManager>.Instance.gameState == GameManager.GameState.inGame)
        {
            bounceContact = collision.contacts[0];
            StartCoroutine(SwitchCanMove());
            rb.AddForce(new Vector3(bounceContact.normal.x * 5f, 0, bounceContact.normal.z * 5f), ForceMode.Impulse);
            ChangeAIType();
        }

        if (collision.gameObject.CompareTag("maxbounce") && Singleton<GameManager>.Instance.gameState == GameManager.GameState.inGame)
        {
            bounceContact = collision.contacts[0];
            StartCoroutine(SwitchCanMove());
            rb.AddForce(new Vector3(bounceContact.normal.x * 9f, 0, bounceContact.normal.z * 9f), ForceMode.Impulse);
            ChangeAIType();
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("ramp") && Singleton<GameManager>.Instance.gameState == GameManager.GameState.inGame)
        {
            StartCoroutine(SwitchCanMove());
            // A ramp gives a 30 impulse along its forward axis, with the same 0.3 s lockout.
            rb.AddForce(other.transform.forward * 30f, ForceMode.Impulse);
        }
    }
    void ChangeKiller(Spinner s)
    {
        s.killer = this;
    }
    void OnTriggerExit(Collider other)
    {
        // Leaving the "out" trigger counts as an elimination only in BattleRoyale, with the same
        // killer credit as a fall.
        if (Singleton<GameManager>.Instance.gameMode == GameManager.GameMode.BattleRoyale && other.CompareTag("out"))
        {
            if (killer != null)
            {
                killer.UpdateExp();
                if (killer.controllerType == ControllerType.player)
                {
                    Singleton<MenuManager>.Instance.KillCount++;
                }
            }
            Break(spinner.position, 10f, this);
        }
    }
    #endregion
    #region AIBehevier
    /// <summary>
    /// Runs after every spinner hit and every bounce. With rage enabled it cancels rage and
    /// restores baseSpeed, so each hit restarts the 5 s charge. The player gets a haptic and an
    /// emptied fill bar even with rage disabled.
    /// </summary>
    public void ChangeAIType()
    {
        // If Rage On 
        if (Singleton<SettingsManager>.Instance.rageOn)
        {
            rageTimer = 0f;
            inRageMode = false;
            speed = baseSpeed;
            if ((particleRage != null) && (rageParticleSystem != null))
            {
                rageParticleSystem.mainParticle.Stop();
            }
        }
        // Attack States
        if (controllerType == ControllerType.player)
        {
            // Vibrate if player enchanced attack mode 
            Singleton<GameManager>.Instance.Vibrate(HapticTypes.MediumImpact);
            Singleton<MenuManager>.Instance.rageFiller.fillAmount = 0f;
            Singleton<MenuManager>.Instance.RageAnimationStop();
        }
        else
        {
            // AI will randomly picks other Attack Types
            NextAITypeID = Singleton<SettingsManager>.Instance.GetRandomAITYPE();
            // Speeds follow baseType. With baseSpeed 7, an aggresive base switched to offansive
            // drops to 3.5, and an offansive or center base switched to aggresive or aggresive2
            // goes to 14. Pairs not listed keep the current speed, which is baseSpeed if rage just
            // reset it.
            switch (NextAITypeID)
            {
                case 0:
                    aiType = AIType.offansive;
                    if (baseType == AIType.aggresive || baseType == AIType.aggresive2)
                    {
                        speed = baseSpeed / 2f;
                    }
                    if (baseType == AIType.offansive)
                    {
                        speed = baseSpeed;
                    }
                    break;
                case 1:
                    aiType = AIType.aggresive;
                    if (baseType == AIType.offansive)
                    {
                        speed = baseSpeed * 2;
                    }
                    else if (baseType == AIType.center)
                    {
                        speed = baseSpeed * 2;
                    }
                    if (baseType == AIType.aggresive)
                    {
                        speed = baseSpeed;
                    }
                    break;
                case 2:
                    aiType = AIType.aggresive2;
                    if (baseType == AIType.offansive)
                    {
                        speed = baseSpeed * 2;
                    }
                    else if (baseType == AIType.center)
                    {
                        speed = baseSpeed * 2;
                    }
                    if (baseType == AIType.aggresive2)
                    {
                        speed = baseSpeed;
                    }
                    break;
                case 3:
                    aiType = AIType.center;
                    if (baseType == AIType.aggresive)
                    {
                        speed = 5.6f;
                    }
                    else if (baseType == AIType.aggresive2)
                    {
                        speed = 5.6f;
                    }
                    if (baseType == AIType.center)
                    {
                        speed = baseSpeed;
                    }
                    break;
                default:
                    aiType = AIType.offansive;
                    break;
            }
            // Targets are drawn again for the new type, so an AI that becomes center heads for the
            // crown position.
            PickATarget();
        }
    }
    #endregion
}
