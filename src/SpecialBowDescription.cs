/*
 * Drives a multi-shot bow special. AcquireTargets registers a time modifier with TimeManager,
 * gathers opponents inside attackRadius that lie ahead of the scene's ActionAxis, and pads the
 * list with fake target objects. It then orders the list along a sideways axis and turns the
 * character toward the first entry. ReleaseArrow starts LaunchProjectiles, which works through
 * that same list one entry at a time, turning toward each target and firing a projectile from the
 * spawn limb. Acquisition must run before release, because the list, axes and fakes are shared
 * state that launching consumes and then cleans up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class SpecialBowDescription : ProjectileWeaponDescription
{
    public int numberOfProjectiles = 10;
    /// <summary>
    /// Radius in the horizontal plane, compared against squared distance; a target exactly on the
    /// edge is excluded.
    /// </summary>
    public float attackRadius = 10.0f;
    public float spreadAngle = 40.0f;
    /// <summary>
    /// Total time for the volley, divided by the target count: 0.3 s over 10 targets gives 0.03 s
    /// per turn-and-shoot step.
    /// </summary>
    public float fireDuration = 0.3f;

    private ActionAxis _actionAxis;
    public Combatant owner;
    private bool release;
    private CombatantRegistration _registration;
    private Transform _spawnTrans;
    private List<Projectile> projectiles = new List<Projectile>();
    /// <summary>
    /// Filled by GetTargets, reordered by SortTargets, then emptied from the front by
    /// LaunchProjectiles.
    /// </summary>
    private List<DottedTarget> allTargets = new List<DottedTarget>();
    /// <summary>
    /// Placeholder objects created in GetTargets and destroyed when LaunchProjectiles finishes.
    /// </summary>
    private List<GameObject> fakies = new List<GameObject>();
    public AudioAsset specialSound;
    public AudioPlayer specialPlayer;

    /// <summary>
    /// Orders entries by ascending dot, so the lowest dot comes first.
    /// </summary>
    static int SortTargetDots(DottedTarget x, DottedTarget y)
    {
        return x.dot.CompareTo(y.dot);
    }

    /// <summary>
    /// Set in GetTargets and read by SortTargets, so GetTargets has to run first.
    /// </summary>
    private Vector3 actionFwd;
    private Vector3 actionRight;

    private ActionAxis actionAxis
    {
        get { return _actionAxis ?? (_actionAxis = Hierarchy.GetComponentWithTag<ActionAxis>()); }
    }

    private CombatantRegistration registration
    {
        get
        {
            if (_registration == null)
            {
                _registration = Hierarchy.GetComponentWithTag<CombatantRegistration>();
            }
            return _registration;
        }
    }

    public Transform spawnTrans
    {
        get
        {
            if (_spawnTrans == null)
            {
                // Resolved once from the character's limbs by spawnLimbName; projectiles spawn at
                // this transform.
                _spawnTrans = character.limbs.GetLimb(spawnLimbName);
            }
            return _spawnTrans;
        }
    }

    public void PrepareArrowSpecial()
    {
    }
    
    public void ReleaseArrowSpecial()
    {
        ReleaseArrow();
    }
    
    public void AcquireTargets()
    {
        // The modifier stays until LaunchProjectiles removes it at the end of the volley.
        TimeManager.AddTimeModifier(this, 0.5f);
        // Stopping first makes a repeated call restart acquisition instead of running two turns at
        // once.
        StopCoroutine("DoAcquireTargets");
        StartCoroutine("DoAcquireTargets");
    }
    
    IEnumerator DoAcquireTargets()
    {
        StopAim();
        projectiles.Clear();
        GetTargets(ref allTargets);
        SortTargets(ref allTargets);

        // Padding in GetTargets leaves at least ten entries, so index 0 exists here.
        Transform first = allTargets[0].transform;
        Vector3 toFirst = Math.FlattenY(first.position - owner.cachedTransform.position);

        Vector3 fwd = character.rootTransform.forward;
        // Slerps the facing toward the first target over 0.2 s, then snaps to it exactly.
        var timer = new Timer(0.2f);
        while (timer)
        {
            this.character.rootTransform.forward = Vector3.Slerp(fwd, toFirst, timer.progress);
            yield return null;
        }
        this.character.rootTransform.forward = toFirst;
    }

    IEnumerator LaunchProjectiles(List<DottedTarget> targets, float totalDuration)
    {
        //play target spam sound here
        specialPlayer.PlayAsset(this.specialSound);
        // With an empty list this gives infinity, but the loop below never runs.
        float interval = totalDuration / targets.Count;
        var timer = new Timer(interval);
        while (targets.Count > 0)
        {
            Transform target = targets[0].transform;

            //move to target here
            if (target != null)
            {
                // A missing target still costs one interval in the else branch, keeping the shot
                // rhythm even.
                timer = new Timer(interval);
                Vector3 toTarg = Math.FlattenY(target.position - owner.cachedTransform.position);

                Vector3 fwd = character.rootTransform.forward;
                while (timer)
                {
                    this.character.rootTransform.forward = Vector3.Slerp(fwd, toTarg, timer.progress);
                    yield return null;
                }
                this.character.rootTransform.forward = toTarg;

                //spawn arrow here
                var arrow = (GameObject)Instantiate(projectilePrefab, spawnTrans.position, spawnTrans.rotation);
                // Checked again because the target can be destroyed during the turn's yields; the
                // arrow then keeps the spawn rotation.
                if (target != null)
                {
                    arrow.transform.forward = Math.FlattenY(target.position - spawnTrans.position);
                }
                var proj = arrow.GetComponent<Projectile>();
                // Initializing parents the projectile to the spawn limb and disables it and its
                // effects; launching right after unparents it and enables them.
                InitializeProjectile(proj);
                LaunchProjectile(proj);
            }
            else
            {
                timer = new Timer(interval);
                while (timer)
                {
                    yield return null;
                }
            }

            // Because this is the shared allTargets list, it is empty once the volley ends.
            targets.RemoveAt(0);
        }

        // Runs only after every entry is processed, ending the time modifier and removing the
        // fakes.
        TimeManager.RemoveTimeModifier(this);
        foreach (GameObject fake in fakies)
        {
            Destroy(fake);
        }
        fakies.Clear();
    }

    void GetTargets(ref List<DottedTarget> targetList)
    {
        List<Combatant> opponents = registration.GetOpposingForce(owner.faction);

        //get direction vectors in the x-z plane
        actionFwd = Math.FlattenY(actionAxis.forward).normalized;
        float dot = Vector3.Dot(owner.cachedTransform.forward, actionAxis.right);
        // If the owner faces against actionAxis.right (negative dot), right is used; otherwise
        // left, including a dot of exactly zero.
        Vector3 direction = dot < 0 ? actionAxis.right : actionAxis.left;
        actionRight = Math.FlattenY(direction).normalized;

        targetList.Clear();
        //if they are within "range" prepare to launch that many arrows at that many targets
        float sqrAttackRadius = attackRadius * attackRadius;
        foreach (Combatant target in opponents)
        {
            Transform targetTrans = target.cachedTransform;
            
            //get direction vector in the x-z plane
            Vector3 targetVect = Math.FlattenY(targetTrans.position - owner.cachedTransform.position);

            //compare squared magnitude to avoid square root calculation
            float sqrDist = targetVect.sqrMagnitude;
            if (sqrDist < sqrAttackRadius)
            {
                
                //if they are in front of the action axis
                float targetDot = Vector3.Dot(targetVect, actionFwd);
                // Only opponents strictly ahead along actionFwd count; the -2 placeholder dot is
                // recomputed in SortTargets.
                if (targetDot > 0)
                {
                    targetList.Add(new DottedTarget(targetTrans, -2f));
                }
            }
        }
        // Pads to ten entries however many real targets were found; more than ten real targets are
        // all kept.
        int min = 10;

        if (targetList.Count < min)
        {
            while (targetList.Count < min)
            {
                float fakeDot = -1f;

                Vector3 pos = Vector3.zero;
                // Draws points inside the unit circle until one is not behind actionFwd; a dot of
                // zero is accepted.
                while (fakeDot < 0) //tries until a decent dot production occurs
                {
                    Vector2 ins = UnityEngine.Random.insideUnitCircle;
                    pos = new Vector3(ins.x, 0, ins.y);
                    fakeDot = Vector3.Dot(pos, actionFwd);
                }
               
                // Places the fake up to ten units from the owner, on the side ahead of the action
                // axis.
                pos *= 10;
                GameObject go = new GameObject("FakeTarget");
                go.transform.position = pos + owner.cachedTransform.position;
                fakies.Add(go);

                targetList.Add(new DottedTarget(go.transform, fakeDot));
            }
        }
    }

    void SortTargets(ref List<DottedTarget> targetList)
    {
        // Iterating backwards lets RemoveAt drop destroyed targets without skipping the next
        // entry.
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            DottedTarget current = targetList[i];
            Transform targetTrans = current.transform;
            if (targetTrans == null)
            {
                targetList.RemoveAt(i);
                continue;
            }
            //get normalized direction vector in the x-z plane
            Vector3 targetVect = Math.FlattenY(targetTrans.position - owner.cachedTransform.position).normalized;
            // Unit flat direction projected on actionRight, from -1 to 1: a target along
            // actionRight gives 1, one straight ahead gives 0.
            current.dot = Vector3.Dot(targetVect, actionRight);
        }

        targetList.Sort(SortTargetDots);
    }

    void InitializeProjectile(Projectile projectile)
    {
        projectile.trans.parent = spawnTrans;
        projectile.SetOwner(character.rootTransform.gameObject);
        projectile.enabled = false;
        foreach (var effect in projectile.effects)
        {
            effect.Disable();
        }
    }

    void LaunchProjectile(Projectile projectile)
    {
        projectile.trans.parent = null;
        projectile.enabled = true;
        foreach (var effect in projectile.effects)
        {
            effect.Enable();
        }
    }

    IEnumerator WaitForRelease()
    {
        // Cleared first so a stale true does not end this wait at once.
        release = false;
        while (!release)
        {
            yield return null;
        }
        release = false;
    }

    public void ReleaseArrow()
    {
        release = true;

        // Fires at whatever allTargets holds now, spread over fireDuration.
        StartCoroutine( LaunchProjectiles(allTargets, fireDuration) );
    }

    public override void OnDeselected()
    {
        base.OnDeselected();
        StopCoroutine("WaitForRelease");
    }
}
