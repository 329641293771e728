/*
 * Base behaviour for a pooled 2D projectile. moveShot or floatShot advance it along defaultVector,
 * and checkFront or the checkLine overloads cast short rays ahead against the Weapon, Block,
 * Shields and Buildings layers. A qualifying hit calls the target's own destroy method (or
 * simpleBuilding.ishit) and, depending on destroyOnShipImpact, this shot's OnSDestroy. OnSDestroy
 * deactivates the shot, places its pooled explosion at the shot's pose, detaches it and clears
 * per-flight state such as hitCount and WeaveAmount so the object can be reused. Ownership is
 * settled by comparing shipID and team before any damage.
 */
using UnityEngine;
using TALLEDEX.Pool;

public abstract class WeaponShot : MonoBehaviour
{
    /// <summary>
    /// Sign applied to defaultVector for both movement and the rays, so 1 and -1 send the shot
    /// opposite ways along the same axis.
    /// </summary>
    public int direction = 1;
    public int shipID; //Quick access to ownership of firing (to determine friendly fire)
    public GameObjectPool explosion; //shot manages it's own explosion sprite to stay either on instantiate or constant source
    public Rigidbody2D rigid;
    /// <summary>
    /// When true, OnSDestroy only deactivates the object: no explosion, no detaching and no timeout
    /// reset.
    /// </summary>
    protected bool stopSpawn; //used in subcomponents that have their own special spawning parameters (multi bullets)

    public string poolName;
	public int team;
	public bool shield;
    /// <summary>
    /// Seconds spent in floatShot since the last moveShot; moveShot zeroes it, so each slowdown
    /// starts from full speed.
    /// </summary>
    protected float dampeningaccum = 0;
    public float weave;
    protected Vector3 initPos;
    protected Quaternion initRot;
    protected Vector3 initScl;
	/// <summary>
	/// Travel axis for moveShot, floatShot, checkFront and the two-argument checkLine; the angled
	/// checkLine uses transform.up instead.
	/// </summary>
	protected Vector2 defaultVector;
    
	/// <summary>
	/// Advanced by the same weaveDir*deltaTime that moveShot adds to the position, so it equals the
	/// current sideways offset along transform.right.
	/// </summary>
	public float WeaveAmount;
    public bool weaveAsc = false;
    public int hdirection = 1;
    public float offset = 0.72f;
    public float speed = 35f;
    /// <summary>
    /// When false, a ship or building hit leaves the shot alive to keep hitting on later frames,
    /// capped by hitlimit only in the two-argument checkLine.
    /// </summary>
    public bool destroyOnShipImpact = true;
    /// <summary>
    /// Decides whether a shot dies to an opposing shot; checkFront reads it only on the struck
    /// shot, the angled checkLine reads it on both.
    /// </summary>
    public bool destroyOnWeaponImpact = true;
    /// <summary>
    /// Speed lost per second in floatShot; with speed 35 and damp 8 the shot stops after 35/8 =
    /// 4.375 s.
    /// </summary>
    protected float damp = 8f;

    /// <summary>
    /// Hits dealt since the last OnSDestroy; both checkLine overloads count them, but only the
    /// two-argument one compares against hitlimit.
    /// </summary>
    protected int hitCount = 0;
    public int hitlimit = 38;
    protected bool triggerWake = true;
    public void OnSDestroy()
    {
        hitCount = 0;
        WeaveAmount = 0;
        triggerWake = true;
        if (transform.childCount > 0 && transform.GetChild(0) != null)
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }

        if (!stopSpawn)
        {
            // The shot is switched off first; the explosion below still reads the shot's last
            // position, rotation and scale.
            this.gameObject.SetActive(false);

            if (explosion != null)
            {
                // A null result from the pool skips the effect, but the shot is still detached and
                // reset below.
                GameObject boomeffect = explosion.fetch(true);

                if (boomeffect != null)
                {
                    boomeffect.GetComponent<SpriteRenderer>().enabled = true;
                    // Unparenting first makes localScale equal world scale, so copying lossyScale
                    // and then reparenting, which keeps the world transform by default, gives the
                    // effect the shot's world size.
                    boomeffect.transform.SetParent(null);

                    //must assign explosion sprites as children, in order to run activate scripts
                    boomeffect.transform.localScale = this.transform.lossyScale;
                    // Parented to the shot's parent rather than the shot, so deactivating and
                    // detaching the shot just after does not take the effect with it.
                    boomeffect.transform.SetParent(this.transform.parent);
                    boomeffect.transform.rotation = transform.rotation;
                    boomeffect.transform.position = transform.position;

                    ParticleSystem sys = boomeffect.GetComponent<ParticleSystem>(); 
                    if (sys != null){
                        sys.Stop();
                        sys.Play();
                    }
                }
            }

            // worldPositionStays false turns the local values into world values; the rotation is
            // then forced to identity.
            transform.SetParent(null, false);
            transform.rotation = Quaternion.identity;

            timeout to;
            if ((to = this.gameObject.GetComponent<timeout>()) != null)
            {
                to.reset();
            }
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    #region auto hit
    /// <summary>
    /// Sweeps this frame's travel (speed*deltaTime, e.g. 35/60 ≈ 0.58 units) with three parallel
    /// rays starting one unit lower at x offsets -0.5, +0.5 and 0. The block pass runs only when no
    /// qualifying opposing shot was found. In each pass the rays are tried left, right, then
    /// centre, and only the first that hits is acted on, so one call affects at most one shot or
    /// one block.
    /// </summary>
    public void checkFront()
    {
        bool doCheckLine = false;
        RaycastHit2D weaponHit = Physics2D.Raycast(((Vector2)transform.position)+new Vector2(-0.5f,-1), defaultVector*direction, (speed*Time.deltaTime), 1 << LayerMask.NameToLayer("Weapon"));
        RaycastHit2D weaponHit2 = Physics2D.Raycast(((Vector2)transform.position) + new Vector2(0.5f, -1), defaultVector * direction, (speed * Time.deltaTime), 1 << LayerMask.NameToLayer("Weapon"));
        RaycastHit2D weaponHit3 = Physics2D.Raycast(((Vector2)transform.position) + new Vector2(0, -1), defaultVector * direction, (speed * Time.deltaTime), 1 << LayerMask.NameToLayer("Weapon"));

        if (weaponHit && ((weaponHit.collider) != null) && weaponHit.collider.gameObject != null && this.gameObject != null && this.gameObject.tag != null)
        {
            // The struck shot is destroyed only if tag, shipID and team all differ and its own
            // destroyOnWeaponImpact is set; this shot survives, and any non-qualifying hit falls
            // through to the block pass.
            if (weaponHit.collider.gameObject.tag != this.gameObject.tag)
            {
                WeaponShot ws = weaponHit.collider.gameObject.GetComponent<WeaponShot>();

                if (ws != null && ws.shipID != this.shipID && ws.team != this.team)
                {
                    if (ws.destroyOnWeaponImpact){
                        UnityEngine.Debug.Log(ws.team + " != " + team);
                        ws.OnSDestroy();
                    }
                }
                else
                    doCheckLine = true;
            }
            else
                doCheckLine = true;
        }
        else if (weaponHit2 && ((weaponHit2.collider) != null) && weaponHit2.collider.gameObject != null && this.gameObject != null)
        {
            if (weaponHit2.collider.gameObject.tag != this.gameObject.tag)
            {
                WeaponShot ws = weaponHit2.collider.gameObject.GetComponent<WeaponShot>();

                if (ws != null && ws.shipID != this.shipID && ws.team != this.team)
                {
                    if (ws.destroyOnWeaponImpact)
                    {
                        UnityEngine.Debug.Log(ws.team + " != " + team);
                        ws.OnSDestroy();
                    }
                }
                else
                    doCheckLine = true;
            }
            else
                doCheckLine = true;
        }
        else if (weaponHit3 && ((weaponHit3.collider) != null) && weaponHit3.collider.gameObject != null && this.gameObject != null)
        {
            if (weaponHit3.collider.gameObject.tag != this.gameObject.tag)
            {
                WeaponShot ws = weaponHit3.collider.gameObject.GetComponent<WeaponShot>();

                if (ws != null && ws.shipID != this.shipID && ws.team != this.team)
                {
                    if (ws.destroyOnWeaponImpact)
                    {
                        UnityEngine.Debug.Log(ws.team + " != " + team);
                        ws.OnSDestroy();
                    }
                }
                else
                    doCheckLine = true;
            }
            else
                doCheckLine = true;
        }
        else
            doCheckLine = true;

        if (doCheckLine)
        {
            // Shift binds tighter than |, so the mask holds one bit for each of the three named
            // layers.
            RaycastHit2D h = Physics2D.Raycast(((Vector2)transform.position)+new Vector2(-0.5f,-1), defaultVector*direction, (speed*Time.deltaTime), 1 << LayerMask.NameToLayer("Block") | 1 << LayerMask.NameToLayer("Shields") | 1 << LayerMask.NameToLayer("Buildings"));
            RaycastHit2D h2 = Physics2D.Raycast(((Vector2)transform.position)+new Vector2(0.5f,-1), defaultVector*direction, (speed*Time.deltaTime), 1 << LayerMask.NameToLayer("Block") | 1 << LayerMask.NameToLayer("Shields") | 1 << LayerMask.NameToLayer("Buildings"));
            RaycastHit2D h3 = Physics2D.Raycast(((Vector2)transform.position) + new Vector2(0, -1), defaultVector * direction, (speed * Time.deltaTime), 1 << LayerMask.NameToLayer("Block") | 1 << LayerMask.NameToLayer("Shields") | 1 << LayerMask.NameToLayer("Buildings"));

            if (h)
            {
                // Objects tagged Building go to simpleBuilding.ishit instead of the block logic,
                // with no shipID or team test; a true result ends this shot if destroyOnShipImpact
                // is set.
                if (h.collider.gameObject.tag != "Building")
                {
                    Base_Block hitBlock = h.collider.gameObject.GetComponent<Base_Block>();
                    if (hitBlock != null && hitBlock.shipID != this.shipID)
                    {
                        // A block with no parentScript is always hittable; one with a parent must
                        // be on another team, not blinking and without an active shield, otherwise
                        // the shot carries on untouched.
                        if (hitBlock.parentScript == null || (hitBlock.parentScript.teamID != this.team && hitBlock.parentScript.blinking == false && hitBlock.parentScript.shieldActive == false))
                        {
                            hitBlock.OnSDestroy(false);
                            if (destroyOnShipImpact)
                                OnSDestroy();
                        }
                    }
                }
                else
                {
                    simpleBuilding sb = h.collider.gameObject.GetComponent<simpleBuilding>();
                    if (sb != null)
                    {
                        if (sb.ishit(gameObject, 1f)){
                            if (destroyOnShipImpact)
                                OnSDestroy();
                        }
                    }
                }
            }
            else if (h2)
            {
                if (h2.collider.gameObject.tag != "Building")
                {
                    Base_Block hitBlock = h2.collider.gameObject.GetComponent<Base_Block>();
                    if (hitBlock != null && hitBlock.shipID != this.shipID)
                    {
                        if (hitBlock.parentScript == null || (hitBlock.parentScript.teamID != this.team && hitBlock.parentScript.blinking == false && hitBlock.parentScript.shieldActive == false))
                        {
                            hitBlock.OnSDestroy(false);
                            if (destroyOnShipImpact)
                                OnSDestroy();
                        }
                    }
                }
                else
                {
                    simpleBuilding sb = h2.collider.gameObject.GetComponent<simpleBuilding>();
                    if (sb != null)
                    {
                        if (sb.ishit(gameObject, 1f)){
                            if (destroyOnShipImpact)
                                OnSDestroy();
                        }
                    }
                }
            }
            else if (h3)
            {
                if (h3.collider.gameObject.tag != "Building")
                {
                    Base_Block hitBlock = h3.collider.gameObject.GetComponent<Base_Block>();
                    if (hitBlock != null && hitBlock.shipID != this.shipID)
                    {
                        if (hitBlock.parentScript == null || (hitBlock.parentScript.teamID != this.team && hitBlock.parentScript.blinking == false && hitBlock.parentScript.shieldActive == false))
                        {
                            hitBlock.OnSDestroy(false);
                            if (destroyOnShipImpact)
                                OnSDestroy();
                        }
                    }
                }
                else
                {
                    simpleBuilding sb = h3.collider.gameObject.GetComponent<simpleBuilding>();
                    if (sb != null)
                    {
                        if (sb.ishit(gameObject, 1f)){
                            if (destroyOnShipImpact)
                                OnSDestroy();
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Casts two rays of the given length from start shifted +0.3 and -0.3 in x, the +0.3 ray
    /// taking priority. It skips checkFront's blinking and shield tests and caps damage with
    /// hitlimit: with destroyOnShipImpact false and the default limit of 38, later hits are ignored
    /// until OnSDestroy clears hitCount.
    /// </summary>
    public void checkLine(Vector2 start, float distance)
    {
        RaycastHit2D h1 = Physics2D.Raycast(start + new Vector2(0.3f,0), defaultVector * direction, distance, 1 << LayerMask.NameToLayer("Block") | 1 << LayerMask.NameToLayer("Shields") | 1 << LayerMask.NameToLayer("Buildings"));
        RaycastHit2D h2 = Physics2D.Raycast(start + new Vector2(-0.3f,0), defaultVector * direction, distance, 1 << LayerMask.NameToLayer("Block") | 1 << LayerMask.NameToLayer("Shields") | 1 << LayerMask.NameToLayer("Buildings"));
        if (h1)
        {
            if (h1.collider.gameObject.tag != "Building")
            {
                Base_Block hitBlock = h1.collider.gameObject.GetComponent<Base_Block>();
                if (hitBlock != null && hitBlock.shipID != this.shipID)
                {
                    if (hitBlock.parentScript == null || hitBlock.parentScript.teamID != this.team)
                    {
                        if (hitCount < hitlimit)
                        {
                            hitCount++;
                            hitBlock.OnSDestroy(false);
                            if (destroyOnShipImpact)
                                OnSDestroy();
                        }
                    }
                }
            }
            else
            {
                simpleBuilding sb = h1.collider.gameObject.GetComponent<simpleBuilding>();
                // The count is spent before ishit is asked, so a building that returns false still
                // uses up one hit.
                if (sb != null && hitCount < hitlimit)
                {
                    hitCount++;
                    if (sb.ishit(gameObject, 1f)){
                        if (destroyOnShipImpact)
                            OnSDestroy();
                    }
                }
            }
        }
        else if (h2)
        {
            if (h2.collider.gameObject.tag != "Building")
            {
                Base_Block hitBlock = h2.collider.gameObject.GetComponent<Base_Block>();
                if (hitBlock != null && hitBlock.shipID != this.shipID)
                {
                    if (hitBlock.parentScript == null || hitBlock.parentScript.teamID != this.team)
                    {
                        if (hitCount < hitlimit)
                        {
                            hitCount++;
                            hitBlock.OnSDestroy(false);
                            if (destroyOnShipImpact)
                                OnSDestroy();
                        }
                    }
                }
            }
            else
            {
                simpleBuilding sb = h2.collider.gameObject.GetComponent<simpleBuilding>();
                if (sb != null && hitCount < hitlimit)
                {
                    hitCount++;
                    if (sb.ishit(gameObject, 1f)){
                        if (destroyOnShipImpact)
                            OnSDestroy();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Casts along transform.up*direction rotated by angle degrees about z; with direction 1, angle
    /// 90 turns an upward ray to point left. Shot-on-shot hits here check only team, and each side
    /// dies according to its own destroyOnWeaponImpact. The block ray covers only the Block and
    /// Shields layers and raises hitCount without testing hitlimit.
    /// </summary>
    public void checkLine(Vector2 start, float distance, float angle)
    {
        RaycastHit2D weaponHit = Physics2D.Raycast(start, (Quaternion.AngleAxis(angle, Vector3.forward) * (transform.up * direction)), distance, 1 << LayerMask.NameToLayer("Weapon"));
        RaycastHit2D h = Physics2D.Raycast(start, (Quaternion.AngleAxis(angle, Vector3.forward) * (transform.up * direction)), distance, 1 << LayerMask.NameToLayer("Block") | 1 << LayerMask.NameToLayer("Shields"));

        if (weaponHit)
        {
            WeaponShot ws = weaponHit.collider.gameObject.GetComponent<WeaponShot>();
            if (ws != null && destroyOnWeaponImpact && ws.team != this.team) { OnSDestroy(); }
            if (ws != null && ws.destroyOnWeaponImpact && ws.team != this.team) { ws.OnSDestroy(); }
        }

        if (h)
        {
            if (h.collider.gameObject.tag != "Building")
            {
                Base_Block hitBlock = h.collider.gameObject.GetComponent<Base_Block>();
                if (hitBlock != null && hitBlock.shipID != this.shipID)
                {
                    if (hitBlock.parentScript == null || hitBlock.parentScript.teamID != this.team)
                    {
                        hitBlock.OnSDestroy(false);
                        hitCount++;
                        if (destroyOnShipImpact)
                            OnSDestroy();
                    }
                }
            }
            else
            {
                simpleBuilding sb = h.collider.gameObject.GetComponent<simpleBuilding>();
                if (sb != null)
                {
                    if (sb.ishit(gameObject, 1f))
                    {
                        if (destroyOnShipImpact)
                            OnSDestroy();
                    }
                }
            }
        }
    }
    #endregion
    //Adjusted by Bullet value less speed = more weave amount
    public void moveShot()
    {
        if (weave == 0)
        {
            transform.position = (transform.position)+(Vector3)(speed*defaultVector*direction*Time.deltaTime);
        }
        else
        {
            // The weave is a triangle wave: WeaveAmount ramps at speed/4 per second and reverses
            // at +weave and -weave. E.g. speed 35 and weave 2 give 8.75 units/s sideways, about
            // 0.23 s from 0 to +2 and 0.46 s per swing from +2 to -2.
            if (WeaveAmount >= weave)
            {
                weaveAsc = false;
            }
            else if (WeaveAmount <= weave * -1)
            {
                weaveAsc = true;
            }
            float weaveDir;
            if (weaveAsc){
                weaveDir = (speed/4);
            }
            else{
                weaveDir = -(speed/4);
            }
            WeaveAmount += weaveDir*Time.deltaTime;
            transform.position = (transform.position)+((Vector3)(speed*defaultVector*direction) + (transform.right*weaveDir))*Time.deltaTime;
        }
        // Clearing the accumulator makes any later floatShot slowdown restart from full speed.
        dampeningaccum = 0;
    }
    //slowdown effect
    public void floatShot() {
        dampeningaccum += Time.deltaTime;                    
        // Speed falls linearly by damp per second of floating and is clamped at 0, so the shot
        // stops rather than reversing; after 2 s at speed 35 it moves at 35 - 16 = 19 units/s.
        transform.position = (transform.position)+(Vector3)(Mathf.Max((speed-(dampeningaccum*damp)),0)*defaultVector*direction*Time.deltaTime);
    }
    public abstract void setParam(float value);
    public abstract void setParam(float value, float angle);
	
	public void forceScan(){
	}
}
