/*
 * A boss AI that switches between chasing the player and curling up to fire built-in weapons,
 * whose slots are grouped by the WeaponIndex ranges. OnMove advances curlTimer while tail parts
 * remain. When the timer reaches timeToCurl, the boss stops, plays the curl animation, switches
 * off the side turrets and fires rocket launcher volleys. After the volleys, UnCurl resets the
 * timer and turns the side turrets back on. Tail parts are subscribed in OnAwake. Each part death
 * advances the animator's PartDestroyed count, cuts the current volleys short and makes the next
 * part vulnerable. The boss itself loses immortality once no parts remain. On death, an animation
 * plays and an achievement is reported before the base death runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SnakeBoss : AI
{
    public enum WeaponIndex
    {
        /// <summary>
        /// Start and end values are inclusive slot numbers in the weapons array, used by the loops
        /// below.
        /// </summary>
        FRONTGUN_START = 0,
        FRONTGUN_END = 1,
        SIDETURRET_START = 2,
        SIDETURRET_END = 12,
        ROCKETLAUNCHER_START = 13,
        ROCKETLAUNCHER_END = 15,
    }

    public Animator animator;
    public Transform headTransform;

    //curl =========================
    public float timeToCurl = 5.0f;
    public float timeToUnCurl = 10.0f;
    private float curlTimer = 0.0f;
    private float unCurlTimer = 0.0f;
    private bool bDidFaceToPlayer = false;

    //tail parts ==================
    public List<DestroyableObject> tailParts = new List<DestroyableObject>();
    /// <summary>
    /// Counts every death reported to OnPartDie and is sent to the animator as PartDestroyed.
    /// </summary>
    private int destroyedPartCount = 0;

    //===============================
    private int timesMisslesShoot = 3;
    /// <summary>
    /// Any part death sets this to break off the current missile volleys; it is cleared when a curl
    /// starts and when ShootTurrets ends.
    /// </summary>
    private bool cancelMissleTurrets = false;


    //===============================
    public float turnToPlayerDistance = 20.0f;

    override protected void OnLanding()
    {
        base.OnLanding();

        if (SoundManager.singleton.IsMusicPlaying("BossFight") == false){
            SoundManager.singleton.PlayFromPlayList("BossFight");
        }
    }
    
    //==============================
    override protected void OnStart()
    {
        base.OnStart();
        unCurlTimer = timeToUnCurl;
    }

    override protected void OnAwake()
    {
        base.OnAwake();

        CollectParts();
    }

    void CollectParts(){

        for (int i = 0; i < tailParts.Count; ++i){
            // Handlers are added in OnAwake and removed either per part in OnPartDie or all
            // together in OnDestroy.
            tailParts[i].OnDieEvent += OnPartDie;
        }
    }

    override protected void OnEnable()
    {
        base.OnEnable();
    }

    void OnDestroy()
    {
        for (int i = 0; i < tailParts.Count; ++i){
            tailParts[i].OnDieEvent -= OnPartDie;
        }
    }

    void OnPartDie(DestroyableObject part)
    {
        // The index is looked up before counting, so a part not in the list still raises the count
        // and cancels the volleys, but removes nothing.
        int idx = tailParts.IndexOf( part );

        destroyedPartCount++;
        cancelMissleTurrets = true;
        animator.SetInteger("PartDestroyed", destroyedPartCount);

        if (idx > -1)
        {
            tailParts[idx].OnDieEvent -= OnPartDie;
            tailParts.RemoveAt( idx );
        }

        // Parts become vulnerable one at a time in list order. With parts A, B and C, the death of
        // A opens B to damage.
        if (tailParts.Count > 0)
        {
            tailParts[0].GetStats().isImmortal = false;
        }

        // Once the list is empty, the boss body itself can be damaged.
        if (tailParts.Count == 0)
        {
            GetStats().isImmortal = false;
        }
    }

    override protected void OnDie()
    {
        // The base OnDie is held back until the length of the current animator clip has passed.
        animator.SetBool("Dead", true);

        if (GameCenter.Instance.IsUserAuthenticated())
        {
            GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.ThirdBoss), 100.0f);
        }

        StartCoroutine(WaitDieAnimation());
    }

    private IEnumerator WaitDieAnimation()
    {
        yield return new WaitForSeconds(animator.GetCurrentAnimationClipState(0).Length);
        base.OnDie();
    }

    override protected void OnMove()
    {
        Planet planet = SessionManager.Instance.CurrentPlanet;

        if (planet == null)
            return;

        PlayerShip playerShip = SessionManager.Instance.PlayerShip;

        //Check If Weapons Need Shoot
        if (curlTimer < timeToCurl){

            // With no tail parts left the timer stops, so the boss never curls again and only
            // drops its immortality here.
            if (tailParts.Count > 0){
                curlTimer += Time.deltaTime;
            }else if (m_stats.isImmortal)
            {
                m_stats.isImmortal = false;
            }
            
            //switch to the build-in special weapons mode
            if (curlTimer >= timeToCurl){

                // Curling stops movement; this block is then skipped until UnCurl resets
                // curlTimer, so the speed stays 0.
                currentSpeed = 0.0f;
                animator.SetBool("Curl", true);

                unCurlTimer = 0.0f;
                // A tail part lost before this curl must not cancel its volleys.
                cancelMissleTurrets = false;

                // The side turrets turn off one per frame right away, while the missiles start
                // after a 3 second wait.
                StartCoroutine(ShootSideTurrets(false, 0.0f));
                StartCoroutine(ShootTurrets());
            }
            else{

                // Speed eases toward the stats speed with a Lerp factor of deltaTime × 3.
                currentSpeed = Mathf.Lerp(currentSpeed, m_stats.speed, Time.deltaTime * 3.0f);

                Vector3 posAi = planet.GetDirectionFromCenter(_cachedTransform.position);
                Vector3 posPlayer = planet.GetDirectionFromCenter(playerShip.CachedTransform.position);

                float distanceBetweenMeAndPlayer = MathTools.DistanceOnSphere(posAi, 
                                                                              posPlayer, 
                                                                              planet.GetCurrentShield().radius * planet._cachedTransform.localScale.x);


                // Beyond turnToPlayerDistance, measured along the shield sphere, the boss steers
                // at the player. Within that distance, only the Turn blend relaxes toward zero.
                if (distanceBetweenMeAndPlayer > turnToPlayerDistance)
                {
                    Vector3 direction = playerShip.CachedTransform.position - _cachedHullHolderTransform.position;
                    direction.Normalize();

                    Vector3 dirTransform = Vector3.zero;
                    dirTransform.x = Vector3.Dot(_cachedTransform.transform.right, direction);
                    // x is the right component of the direction to the player, and y is its
                    // component along -forward.
                    dirTransform.y = Vector3.Dot(-_cachedTransform.forward, direction);

                    SetLookDir(dirTransform);

                    float scalarLeftRight = Vector3.Dot(_cachedHullHolderTransform.right, direction);

                    // Turn eases toward which side the player is on, from −1 (left) to 1 (right),
                    // at half the rotation speed.
                    animator.SetFloat("Turn", Mathf.Lerp(animator.GetFloat("Turn"),
                                                         scalarLeftRight,
                                                         Time.deltaTime * m_stats.rotationSpeed / 2.0f));

                }else{

                    //just slow turn rotation
                    animator.SetFloat("Turn", Mathf.Lerp(animator.GetFloat("Turn"),
                                                         0.0f,
                                                         Time.deltaTime * m_stats.rotationSpeed));

                }

            }

        }

        base.OnMove();
    }

    /// <summary>
    /// bShoot is written to shootAutomatic on each side turret, and fDelay postpones the start.
    /// </summary>
    System.Collections.IEnumerator ShootSideTurrets(bool bShoot, float fDelay)
    {
        if (fDelay > 0.0f){
            yield return new WaitForSeconds(fDelay);
        }

        int iStart = (int)WeaponIndex.SIDETURRET_START;

        // SIDETURRET_END is inclusive, so slots 2 to 12 are toggled; one turret changes per
        // frame.
        while (iStart <= (int)WeaponIndex.SIDETURRET_END)
        {
            if (weapons[iStart] != null)
            {
                weapons[iStart].shootAutomatic = bShoot;
            }

            yield return new WaitForEndOfFrame();

            ++iStart;
        }
    }

    void UnCurl()
    {
        animator.SetBool("Curl", false);
        curlTimer = 0.0f;

        // The side turrets come back on after 2 seconds, one per frame.
        StartCoroutine(ShootSideTurrets(true, 2.0f));
    }

    private IEnumerator ShootTurrets()
    {
        // The first volley comes 3 seconds into the curl.
        yield return new WaitForSeconds(3.0f);

        int times = 0;

        // Each volley fires launchers 13 to 15 one per frame, then waits the first launcher's
        // cooldown. With 3 volleys and a 2 s cooldown, that is about 6 s after the 3 s lead.
        while (times < timesMisslesShoot)
        {
            for (int i = (int)WeaponIndex.ROCKETLAUNCHER_START; i <= (int)WeaponIndex.ROCKETLAUNCHER_END; ++i)
            {
                if (weapons[i] == null)
                    continue;

                // This is checked before each launcher, so a part death stops the volley at once.
                if (cancelMissleTurrets == true)
                    break;

                weapons[i].Shoot();

                yield return new WaitForEndOfFrame();
            }

            if (cancelMissleTurrets == true){
                break;
            }

            yield return new WaitForSeconds(weapons[(int)WeaponIndex.ROCKETLAUNCHER_START].GetCoolDown);
            times++;
        }

        //let animator play clip for sure..
        if (cancelMissleTurrets){
            // After a cancelled volley, the current clip is allowed to finish before uncurling.
            yield return new WaitForSeconds(animator.GetCurrentAnimationClipState(0).Length);
        }

        cancelMissleTurrets = false;
        // UnCurl follows whether the volleys finished or were cancelled.
        UnCurl();
    }

}
