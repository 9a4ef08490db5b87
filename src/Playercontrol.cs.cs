/*
 * Drives the player's fighter. InitFighter stores the power levels, wires up components and builds
 * one state object per action, and StartFight then enters idle. Each frame Update polls input and
 * lets the current state run and choose its successor through ChangeState, which also alerts the
 * opponent's AI. Outgoing hits go through hitOpponent, which checks the opponent's counter or
 * block state before calling its OnGetHit. Incoming hits go through OnGetHit, which routes them by
 * type into damage, block or counter handling. PowerUpLevel moves to the next power data and
 * reloads stats and state data.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerControl : BaseCharacter
{
    [HideInInspector]
    public InputManager inputCtr;

    public PlayerIdleState idleState;
    public PlayerMoveState moveState;
    public PlayerAtkComboState[] atkComboState;
    public PlayerDashState dashState;
    public PlayerBlockState blockState;
    public PlayerCounterState counterState;
    public PlayerChargeEnergyState chargeEnergyState;
    public PlayerNormalMoveState normalMoveState;
    public PlayerUltimateMoveState ultimateMoveState;
    public PlayerSuperMoveState superMoveState;
    public PlayerHitNormalState hitNormalState;
    public PlayerHitHardState hitHardState;
    public PlayerDeadState deadState;
    public PlayerWinState winState;

    /// <summary>
    /// The states must exist before LoadLevelPower runs, because its LoadData call loads each of
    /// them. currentState starts as a NullState so that the first ChangeState in StartFight has
    /// something to exit.
    /// </summary>
    void InitState() {
        idleState = new PlayerIdleState(this);
        moveState = new PlayerMoveState(this);
        atkComboState = new PlayerAtkComboState[6];
        for (int i = 0; i < 4; i++) {
            atkComboState[i] = new PlayerAtkComboState(this,  i);
        }
        dashState = new PlayerDashState(this);
        blockState = new PlayerBlockState(this);
        counterState = new PlayerCounterState(this);
        chargeEnergyState = new PlayerChargeEnergyState(this);
        normalMoveState = new PlayerNormalMoveState(this);
        ultimateMoveState = new PlayerUltimateMoveState(this);
        superMoveState = new PlayerSuperMoveState(this);
        hitNormalState = new PlayerHitNormalState(this);
        hitHardState = new PlayerHitHardState(this);
        deadState = new PlayerDeadState(this);
        winState = new PlayerWinState(this);

        LoadLevelPower();
        currentState = new NullState();
    }
    
    public override void InitFighter(CharacterInfo[] _lvPowerInfo)
    {
        // PowerInfos is assigned before InitComponent because InitComponent already reads
        // currentPowerData for the name and sound data. InitComponent runs before InitState
        // because LoadLevelPower needs the animator, effectSpam and audio handle.
        TrainingMode = SingletonMono<GameManager>.I.gameMode == GameMode.TRANING;
        PowerInfos = _lvPowerInfo;
        hub = SingletonMono<InGameGUI>.I.p1Hub;
        InitComponent();
        InitState();
    }

    void InitComponent() {
        gameObject.name = "Player_" + currentPowerData.fighterName;
        _trans = transform;
        AnchorTransform = _trans.Find("BODY");
        // A child of BODY is created as a movable spawn point. It inherits BODY's flip and
        // rotation, and CalculatorSpawnPosition repositions it later.
        GameObject temp_skullPoint = new GameObject();
        temp_skullPoint.transform.SetParent(AnchorTransform);
        temp_skullPoint.transform.localPosition = Vector3.zero;
        temp_skullPoint.transform.localScale = Vector3.one;
        EffectTransform = temp_skullPoint.transform;
        effectSpam = GetComponent<FighterEffectSpam>();
        effectSpam.Init();
        audioHandle = GetComponent<AudioHandle>();
        audioHandle.InitAudio(currentPowerData.soundData);
        ghostEffect = GetComponentInChildren<GhostEffect>();

        animator = GetComponent<SpineAnimator>();
        moveHandler = GetComponent<FighterMoveController2D>();
        inputCtr = new InputManager();
        AnchorTransform.Find("SPRITE").transform.localScale = new Vector3(15, 15, 1);
        Vector3 temp_SPI_scale = AnchorTransform.localScale;
        // Each of x and y is divided by its own absolute value, keeping only its sign. For
        // example, (-2, 3, 1) becomes (-1, 1, 1). z is left unchanged.
        AnchorTransform.localScale = new Vector3(temp_SPI_scale.x / Mathf.Abs(temp_SPI_scale.x) * 1,
                                            temp_SPI_scale.y / Mathf.Abs(temp_SPI_scale.y) * 1,
                                            temp_SPI_scale.z);
    }

    public override void StartFight() {
        ChangeState(idleState);
        // The body size comes from the BoxCollider2D on BODY and is handed to the effect spawner.
        effectSpam.SetBodySize(AnchorTransform.GetComponent<BoxCollider2D>().size);
    }

    void LoadData() {
        idleState.LoadData();
        moveState.LoadData();
        for (int i = 0; i < 4; i++) {
            atkComboState[i].LoadData();
        }
        dashState.LoadData();
        superMoveState.LoadData();
        counterState.LoadData();
        normalMoveState.LoadData();
        ultimateMoveState.LoadData();
        int lenGetHitData = currentPowerData.hitDataList.Length;

        for (int i = 0; i < lenGetHitData; i++) {
            // Each hit effect in the current power's hit list is registered with effectSpam.
            // hitOpponent later spawns these same hitFx prefabs through effectSpam.
            if (currentPowerData.hitDataList[i].hitFx != null) {
                effectSpam.AddNewPrefab(currentPowerData.hitDataList[i].hitFx, 1, 10);
            }
        }
    }

    public override void OnGetHit(HitData hit, Vector3 position) {
        if (hit.hitType == HitType.Normal) {
            OnGetNormalHit(hit, position);
        }else if (hit.hitType == HitType.Hard)
        {
            OnGetHardHit(hit, position);

        }else if (hit.hitType ==  HitType.Broken)
        {
            OnGetBrokenHit(hit, position);
        }
        // The camera shakes for any hit that has a direction, even a blocked or countered one.
        if (hit.hitDirection != HitDirection.None)
        {
            SingletonMono<CameraFxHandle>.I.ShakeShort();
        }
    }

    public void ChangeState(BasicState nextState) {
        // Once DeadFlag is set, all further state changes are ignored. Otherwise the old state
        // exits before the new one enters, and the opponent's AI is told the new state's ID.
        if (DeadFlag) return;
        currentState.ExitState();
        currentState = nextState;
        currentState.EnterState();
        _oppenent.AlertAI(currentState.ID);
    }

    public void LoadLevelPower() {
        ChangeAnimator(currentPowerData.animatorController);
        MaxKi = currentPowerData.maxKI;
        // Without BoostKi, the fighter starts at half ki; for example, a max of 100 gives 50. With
        // BoostKi it starts full. Max HP is multiplied by 1.5 under BoostHp, so 1000 becomes 1500.
        KI = !SingletonMono<GameManager>.I.BoostKi ? MaxKi / 2 : MaxKi / 1;
        MaxHP = (int)(currentPowerData.maxHP * (!SingletonMono<GameManager>.I.BoostHp ? 1 : 1.5f));
        HP = MaxHP;
        // In survival mode, a positive HP carried from earlier fights replaces full health. With
        // BoostHp it is scaled by 1.5 like max HP, so 200 becomes 300.
        if(SingletonMono<GameManager>.I.gameMode == GameMode.SURVIVAL && SingletonMono<GameManager>.I.currentHP > 0)
        {
            HP = (int)(SingletonMono<GameManager>.I.currentHP * (!SingletonMono<GameManager>.I.BoostHp ? 1 : 1.5f));
        }
        ComboCount = currentPowerData.def;
        LoadData();
    }

    void Update() {
        // Input polling and state logic are skipped for any frame where CanAct is true.
        if (CanAct) return;

        inputCtr.UpdateInput();
        currentState.ExcuseState();
        currentState.CheckNextState();
    }
    void ChangeAnimator(string animatorName) {
        animator.ChangeSkin(animatorName);
    }
    public Vector3 GetAtkDirection()
    {
        // On the ground, attacks go horizontally in the facing direction. In the air, they aim
        // straight at the opponent's current position.
        if (moveHandler.isGrounded)
        {
            if (isFacingRight) {
                return _trans.right;
            }
            else {
                return -_trans.right;
            }
        }
        else {
            Vector3 tempSpeed = _oppenent._trans.position - _trans.position;
            tempSpeed.Normalize();
            return tempSpeed;
        }
        
    }
    public void UpdateFacingEnemy()
    {
        Vector3 tempSpeed;
        Vector3 tempOpPos = _oppenent._trans.position;
        // The fighter faces right whenever the opponent is further along x. The BODY scale is
        // flipped to match. When grounded, both branches point BODY's right axis along world
        // right. When airborne, it is tilted along the line between the two fighters.
        if (tempOpPos.x > _trans.position.x)
        {
            isFacingRight = true;
            AnchorTransform.localScale = new Vector3(1, 1, 1);
            if (moveHandler.isGrounded) tempSpeed = Vector3.right;
            else tempSpeed = _oppenent._trans.position - _trans.position;
        }
        else
        {
            isFacingRight = false;
            AnchorTransform.localScale = new Vector3(-1, 1, 1);
            if (moveHandler.isGrounded) tempSpeed = Vector3.right;
            else tempSpeed = _trans.position - _oppenent._trans.position;

        }
        tempSpeed.Normalize();
        AnchorTransform.right = tempSpeed;

    }
    public void ForceFacingEnemy()
    {
        Vector3 tempSpeed;
        Vector3 tempOpPos = _oppenent._trans.position;
        // This does the same as UpdateFacingEnemy, except that it always tilts toward the opponent
        // even on the ground, and it leaves isFacingRight unchanged.
        if (tempOpPos.x > _trans.position.x)
        {
            AnchorTransform.localScale = new Vector3(1, 1, 1);
            tempSpeed = _oppenent._trans.position - _trans.position;
        }
        else
        {
            AnchorTransform.localScale = new Vector3(-1, 1, 1);
            tempSpeed = _trans.position - _oppenent._trans.position;

        }
        tempSpeed.Normalize();
        AnchorTransform.right = tempSpeed;
    }

    public void StopFacingEnemy()
    {
        AnchorTransform.right = Vector3.right;
    }
   public void PowerUpLevel() {
        // Past the last entry, PowerIndex is clamped back to the final level. Otherwise the
        // animator is swapped only when the controller name differs from the previous level's.
        PowerIndex++;
        if (PowerIndex < PowerInfos.Length)
        {
            if (!previousPowerData.animatorController.Equals(currentPowerData.animatorController)){
                 ChangeAnimator(currentPowerData.animatorController);
            }
            MaxKi = currentPowerData.maxKI;
            MaxHP = (int)(currentPowerData.maxHP * (!SingletonMono<GameManager>.I.BoostHp ? 1 : 1.5f));
            // HP rises by the gap between the new and old max HP, so damage already taken is kept.
            // For example, going from 1000 to 1400 without BoostHp adds 400.
            HP += MaxHP - (int)(previousPowerData.maxHP * (!SingletonMono<GameManager>.I.BoostHp ? 1 : 1.5f));
            ComboCount = currentPowerData.def;
            LoadData();
            audioHandle.LoadAudio(currentPowerData.soundData);
        }
        else {
            PowerIndex = PowerInfos.Length - 1;
        }
    }

    public Vector3 CalculatorSpawnPosition(Vector3 offset)
    {
        // EffectTransform is left at this offset. The returned world position therefore reflects
        // BODY's current flip and rotation.
        EffectTransform.localPosition = offset;
        return EffectTransform.position;
    }

    public override void hitOpponent(Vector3 position) {
        // A super move does not land at all while the opponent is in an attack combo.
        if (stateID == StateID.SuperMoveStateID && _oppenent.stateID == StateID.AtkComboStateID) return;
        HitData tempConner = GetHitData(HitIndex);
        // When the opponent can counter this hit, nothing is done here. The opponent's own hit
        // handling sends a counter hit back.
        if (_oppenent.canCounterAtk && _oppenent.stateID == StateID.CounterStateID && (tempConner.canCounter))
        {
        }
        else if (_oppenent.stateID == StateID.BlockStateID && !(tempConner.canBreakBlock))
        {

            // The hit is blocked. The current state is reloaded, and a block effect and sound play
            // only for combo attacks.
            AtkReloadParam tempreload = new AtkReloadParam(false, true);
            
            currentState.ReloadState(tempreload);
            if (stateID == StateID.AtkComboStateID)
            {
                effectSpam.SpawnBlockFX(position);
                audioHandle.PlaySound(SoundIndex.HIT_3);
            }

        }
        else
        {
            if (tempConner.hitFx != null)
            {
                Transform tempFx = effectSpam.SpawnPrefab(tempConner.hitFx);
                // The effect is placed 10 units from the contact point, toward the opponent.
                tempFx.position = (position + GetOpDirection() * 10);
            }
            audioHandle.PlaySound(tempConner.hitSound);
            if (stateID == StateID.AtkComboStateID)
            {
                AtkReloadParam tempreload = new AtkReloadParam(true, false);
                currentState.ReloadState(tempreload);

            }

        }
        if (HitIndex == HitDataIndexName.SUPER_ATK_PUSH)
        {
            currentState.ReloadState(null);

        }
        // Unless the early return was taken, the opponent receives the hit after any block,
        // counter or clean-hit handling.
        _oppenent.OnGetHit(tempConner, position);
    }

    public Vector3 GetOpDirection()
    {
        return (_oppenent._trans.position - _trans.position).normalized;
    }

    public void RecoveryKI()
    {
        KI += 5;
    }

    public override void OnWin() {
        ChangeState(winState);
    }

    public override void OnDead() {
        SingletonMono<InGameManager>.I.BattleEnd(false);
        SingletonMono<InGameGUI>.I.ActEndFight(false);
        _oppenent.OnWin();
        ChangeState(deadState);
        base.OnDead();
    }
    void OnGetNormalHit(HitData _hit, Vector3 _pos)
    {

        // A blocked hit deals no damage and only reloads the block state.
        if (currentState.ID == StateID.BlockStateID)
        {
            currentState.ReloadState(null);

        }
        else if (canCounterAtk && currentState.ID == StateID.CounterStateID && (_hit.canCounter))
        {
            HitData counterHitData = GetHitData(HitDataIndexName.COUNTER);

            // A successful counter sends the COUNTER hit data back at the attacker without taking
            // damage, and the counter state is reloaded.
            _oppenent.OnGetHit(counterHitData, Vector3.zero);
            currentState.ReloadState(null);
            if (counterHitData.hitFx != null)
            {
                Transform tempFx = effectSpam.SpawnPrefab(counterHitData.hitFx);
                tempFx.position = _pos + GetOpDirection();
            }
        }
        else if (currentState.ID == StateID.HitNormalStateID)
        {
            // If the fighter is already staggered, the hit state is reloaded with the new hit data
            // instead of changed. This means there is no exit, no enter and no AI alert.
            PlayerTakeDamage(_hit.dame);

            hitNormalState.hitData = _hit;
            hitNormalState.ReloadState(null);
        }
        else
        {
            PlayerTakeDamage(_hit.dame);

            hitNormalState.hitData = _hit;
            ChangeState(hitNormalState);

        }
    }

    void OnGetHardHit(HitData _hit, Vector3 _pos)
    {

        // This follows the same order as OnGetNormalHit, but it uses the hard-hit state and spawns
        // no counter effect.
        if (currentState.ID == StateID.BlockStateID)
        {
            currentState.ReloadState(null);

        }
        else if (canCounterAtk && currentState.ID == StateID.CounterStateID && (_hit.canCounter))
        {
            HitData counterHitData = GetHitData(HitDataIndexName.COUNTER);

            _oppenent.OnGetHit(counterHitData, Vector3.zero);
            currentState.ReloadState(null);
        }
        else if (currentState.ID == StateID.HitHardStateID)
        {
            PlayerTakeDamage(_hit.dame);

            hitHardState.hitData = _hit;
            hitHardState.ReloadState(null);
        }
        else
        {
            PlayerTakeDamage(_hit.dame);

            hitHardState.hitData = _hit;
            ChangeState(hitHardState);

        }
    }

    void PlayerTakeDamage(int takedDame)
    {
        // In training mode, hits still stagger the fighter but never reduce HP.
        if (TrainingMode) return;
        HP -= takedDame;

    }

    void OnGetBrokenHit(HitData _hit, Vector3 _pos)
    {

        // Broken hits ignore both block and counter and always use the normal hit state.
        if (currentState.ID == StateID.HitNormalStateID)
        {
            PlayerTakeDamage(_hit.dame);

            hitNormalState.hitData = _hit;
            hitNormalState.ReloadState(null);
        }
        else
        {
            PlayerTakeDamage(_hit.dame);

            hitNormalState.hitData = _hit;
            ChangeState(hitNormalState);

        }
    }

    public override void OnPause() {
        // Only the looping ki-charge sound is paused and resumed with the game.
        audioHandle.PauseSound(SoundIndex.KI_CHARGE_LOOP);
    }

    public override void OnResume() {
        audioHandle.ResumeSound(SoundIndex.KI_CHARGE_LOOP);
    }
}
