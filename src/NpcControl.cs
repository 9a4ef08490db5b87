/*
 * Drives a computer-controlled fighter through a set of state objects, with an AIControl component
 * taking in alerts about what is happening in the fight. InitFighter must run first: it loads the
 * power-level data, caches the components and child transforms, then builds every state and
 * applies the first power level; StartFight then leaves the placeholder NullState for idle. Each
 * frame the current state runs, picks its next state, and the AI alerts are cleared. Hits arrive
 * through OnGetHit and go to block, counter or damage handling. PowerUpLevel moves to the next
 * entry of PowerInfos and carries HP over.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Đối tượng NPC mà người chơi sẽ đọ sức
/// </summary>
public class NpcControl : BaseCharacter {

    #region States
    public NPCIdleState idleState;
    public NPCMoveState moveState;
    public NPCAtkComboState[] atkComboState;
    /// <summary>
    /// Only written by SetAtkIndex.
    /// </summary>
    private int currentAtkIndexLoop = 0;
    public NPCDashState dashState;
    public NPCBlockState blockState;
    public NPCCounterState counterState;
    public NPCChargeEnergyState chargeEnergyState;
    public NPCNormalMoveState normalMoveState;
    public NPCUltimateMoveState ultimateMoveState;
    public NPCSuperMoveState superMoveState;

    public NPCHitNormalState hitNormalState;
    public NPCHitHardState hitHardState;
    public NPCDeadState deadState;
    public NPCWinState winState;
    #endregion

    #region AI
    [HideInInspector]
    public AIControl aiControl;
    #endregion

    /// <summary>
    /// Order matters: PowerInfos must be set before InitGamObject reads currentPowerData for the
    /// name and sounds. InitGamObject must run before InitState, because InitState ends in
    /// LoadLevelPower, which uses the animator it caches.
    /// </summary>
    public override void InitFighter(CharacterInfo[] _lvPowerInfo) {
        TrainingMode = SingletonMono<GameManager>.I.gameMode == GameMode.TRANING;
        PowerInfos = _lvPowerInfo;

        hub = SingletonMono<InGameGUI>.I.p2Hub;
        aiControl = GetComponent<AIControl>();
        aiControl.InitData();
        InitGamObject();
        InitState();
    }

    /// <summary>
    /// On the ground the attack goes straight ahead on the facing side. In the air it aims along
    /// the line to the opponent, which is a zero vector if both positions match.
    /// </summary>
    public Vector3 GetAtkDirection() {
        if (moveHandler.isGrounded) {
            return isFacingRight ? _trans.right : -_trans.right;
        }
        return (_oppenent._trans.position - _trans.position).normalized;
    }

    public override void AlertUltimateMove() {
        aiControl.AlertUltimateMove();
    }

    /// <summary>
    /// LoadLevelPower is called last because its LoadData call touches the states built above.
    /// NullState is a placeholder whose ExitState runs on the first ChangeState.
    /// </summary>
    void InitState() {
        //main actions
        idleState = new NPCIdleState(this);
        moveState = new NPCMoveState(this);
        atkComboState = new NPCAtkComboState[4 + 2];
        for (int i = 0; i < 4; i++) {
            atkComboState[i] = new NPCAtkComboState(this, i);
        }
        dashState = new NPCDashState(this);
        blockState = new NPCBlockState(this);
        counterState = new NPCCounterState(this);
        chargeEnergyState = new NPCChargeEnergyState(this);

        //special action
        normalMoveState = new NPCNormalMoveState(this);
        ultimateMoveState = new NPCUltimateMoveState(this);
        superMoveState = new NPCSuperMoveState(this);
        //action state
        hitNormalState = new NPCHitNormalState(this);
        hitHardState = new NPCHitHardState(this);
        deadState = new NPCDeadState(this);
        winState = new NPCWinState(this);
        LoadLevelPower();
        currentState = new NullState();
    }

    #region State

    /// <summary>
    /// Unlike UpdateFacingEnemy, this leaves isFacingRight unchanged and tilts toward the opponent
    /// even when grounded.
    /// </summary>
    public void ForceFacingEnemy() {
        Vector3 direction;
        if (_oppenent._trans.position.x > _trans.position.x) {
            AnchorTransform.localScale = new Vector3(1f, 1f, 1f);
            direction = _oppenent._trans.position - _trans.position;
        } else {
            AnchorTransform.localScale = new Vector3(-1f, 1f, 1f);
            direction = _trans.position - _oppenent._trans.position;
        }
        direction.Normalize();
        AnchorTransform.right = direction;
    }

    /// <summary>
    /// PowerIndex is raised first and the level data is read afterwards. At the last level the
    /// index is pushed back to the final entry and nothing is reloaded.
    /// </summary>
    public void PowerUpLevel() {
        PowerIndex++;
        if (PowerIndex < PowerInfos.Length) {
            if (!previousPowerData.animatorController.Equals(currentPowerData.animatorController)) {
                ChangeAnimator(currentPowerData.animatorController);
            }
            MaxKi = (ObscuredFloat)currentPowerData.maxKI;
            KI = KI;//gọi set giới hạn trên KI
            MaxHP = (ObscuredInt)currentPowerData.maxHP;
            // HP goes up by as much as the max did, so the damage already taken stays the same: HP
            // 300 with max 1000 rising to 1500 gives 800.
            HP = (ObscuredInt)((int)HP + ((int)MaxHP - previousPowerData.maxHP));
            ComboCount = (ObscuredInt)currentPowerData.def;
            LoadData();
            audioHandle.LoadAudio(currentPowerData.soundData);
        } else {
            PowerIndex = PowerInfos.Length - 1;
        }
    }

    private void ChangeAnimator(string s) {
        animator.ChangeSkin(s);
    }

    /// <summary>
    /// AI alerts are cleared each frame after the state has run and chosen its next state.
    /// </summary>
    void Update() {
        currentState.ExcuseState();
        currentState.CheckNextState();
        aiControl.ResetAlertData();
    }

    /// <summary>
    /// The body is mirrored with a negative x scale when the opponent is on the left. On the ground
    /// the right axis stays flat, so only the scale turns it. In the air the reversed vector is
    /// used on the left side, so the mirrored body still points toward the opponent.
    /// </summary>
    public void UpdateFacingEnemy() {
        Vector3 direction;
        if (_oppenent._trans.position.x > _trans.position.x) {
            isFacingRight = true;
            AnchorTransform.localScale = new Vector3(1f, 1f, 1f);
            if (moveHandler.isGrounded) {
                direction = Vector3.right;
            } else {
                direction = _oppenent._trans.position - _trans.position;
                direction.Normalize();
            }
        } else {
            isFacingRight = false;
            AnchorTransform.localScale = new Vector3(-1f, 1f, 1f);
            if (moveHandler.isGrounded) {
                direction = Vector3.right;
            } else {
                direction = _trans.position - _oppenent._trans.position;
                direction.Normalize();
            }
        }
        AnchorTransform.right = direction;
    }

    /// <summary>
    /// The helper sits under the possibly mirrored body, so the x of the offset flips with facing.
    /// The helper is left at this offset afterwards.
    /// </summary>
    public Vector3 CalculatorSpawnPosition(Vector3 offset) {
        EffectTransform.localPosition = offset;
        return EffectTransform.position;
    }

    public void StopFacingEnemy() {
        AnchorTransform.right = Vector3.right;
    }

    /// <summary>
    /// Once DeadFlag is set, every transition is dropped, including ones asked for by hits or
    /// OnWin.
    /// </summary>
    public void ChangeState(BasicState nextState) {
        if (DeadFlag) {
            return;
        }
        currentState.ExitState();
        currentState = nextState;
        currentState.EnterState();
    }

    /// <summary>
    /// The float comparison is exact, so this is true only when KI holds exactly MaxKi.
    /// </summary>
    public bool IsMaxKi() {
        return (float)KI == (float)MaxKi;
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
        // Hit effect prefabs are registered with effectSpam so they can be spawned later in
        // GotNormalHit and hitOpponent. Entries with no hitFx are skipped.
        for (int i = 0, n = currentPowerData.hitDataList.Length; i < n; i++) {
            if (currentPowerData.hitDataList[i].hitFx != null) {
                effectSpam.AddNewPrefab(currentPowerData.hitDataList[i].hitFx, 1, 10);
            }
        }
    }

    public override void StartFight() {
        ChangeState(idleState);
        effectSpam.SetBodySize(AnchorTransform.GetComponent<BoxCollider2D>().size);
    }

    public Vector3 GetSkillDirection() {
        return (_oppenent._trans.position - _trans.position).normalized;
    }
    public Vector3 GetOpDirection() {
        return (_oppenent._trans.position - _trans.position).normalized;
    }
    #endregion
    public void RecoveryKI() {
        KI = KI + 5;
    }
    public override void OnResume() {
        audioHandle.ResumeSound(SoundIndex.KI_CHARGE_LOOP);
    }
    public override void OnWin() {
        ChangeState(winState);
    }
    /// <summary>
    /// In survival mode the GUI is asked for the next enemy while enemies remain. Otherwise the
    /// opponent is told it won and the battle ends. The dead state is entered before base.OnDead,
    /// since ChangeState refuses any switch once DeadFlag is set.
    /// </summary>
    public override void OnDead() {

        if (SingletonMono<GameManager>.I.gameMode == GameMode.SURVIVAL && !SingletonMono<GameManager>.I.CheckEndSurvivalMode()) {
            SingletonMono<InGameGUI>.I.ActShowNewEnemy();
        } else {
            _oppenent.OnWin();
            SingletonMono<InGameManager>.I.BattleEnd(true);
            SingletonMono<InGameGUI>.I.ActEndFight(true);
        }
        ChangeState(deadState);
        base.OnDead();
    }
    /// <summary>
    /// Hit types other than Normal, Hard and Broken cause no reaction. Any hit with a direction
    /// shakes the camera, even one that was blocked or countered.
    /// </summary>
    public override void OnGetHit(HitData hit, Vector3 position) {
        if (hit.hitType == HitType.Normal) {
            GotNormalHit(hit, position);
        } else if (hit.hitType == HitType.Hard) {
            GotHardHit(hit, position);
        } else if (hit.hitType == HitType.Broken) {
            GotBreakHit(hit, position);
        }
        if (hit.hitDirection != HitDirection.None) {
            SingletonMono<CameraFxHandle>.I.ShakeShort();
        }
    }

    /// <summary>
    /// A blocked hit only restarts the block state and does no damage. A counter sends the COUNTER
    /// hit data back to the opponent instead of taking damage. A hit that lands while already in
    /// the hit state restarts that state instead of re-entering it.
    /// </summary>
    private void GotNormalHit(HitData hitData, Vector3 hitPoint) {
        if (currentState.ID == StateID.BlockStateID) {
            currentState.ReloadState(null);
        } else if (canCounterAtk && currentState.ID == StateID.CounterStateID && hitData.canCounter) {
            HitData normalHit = GetHitData(HitDataIndexName.COUNTER);
            _oppenent.OnGetHit(normalHit, Vector3.zero);
            currentState.ReloadState(null);
            if (normalHit.hitFx != null) {
                Transform fxObject = effectSpam.SpawnPrefab(normalHit.hitFx);
                // The effect is placed one unit from the hit point toward the opponent.
                fxObject.position = hitPoint + GetOpDirection();
            }
        }
        else if (currentState.ID == StateID.HitNormalStateID) {
            TakeDamage(hitData.dame);
            hitNormalState.hitData = hitData;
            hitNormalState.ReloadState(null);
        } else {
            TakeDamage(hitData.dame);
            hitNormalState.hitData = hitData;
            ChangeState(hitNormalState);
        }
    }
    private void GotHardHit(HitData hitData, Vector3 hitPoint) {
        if (currentState.ID == StateID.BlockStateID) {
            currentState.ReloadState(null);
        } else if (canCounterAtk && currentState.ID == StateID.CounterStateID && hitData.canCounter) {
            HitData normalHit = GetHitData(HitDataIndexName.COUNTER);
            _oppenent.OnGetHit(normalHit, Vector3.zero);
            currentState.ReloadState(null);
        } else if (currentState.ID == StateID.HitHardStateID) {
            TakeDamage(hitData.dame);
            hitHardState.hitData = hitData;
            hitHardState.ReloadState(null);
        } else {
            TakeDamage(hitData.dame);
            hitHardState.hitData = hitData;
            ChangeState(hitHardState);
        }
    }
    /// <summary>
    /// Block and counter are not checked here, so a break hit always does damage and uses the
    /// normal hit reaction.
    /// </summary>
    private void GotBreakHit(HitData hitData, Vector3 hitPoint) {
        if (currentState.ID == StateID.HitNormalStateID) {
            TakeDamage(hitData.dame);
            hitNormalState.hitData = hitData;
            hitNormalState.ReloadState(null);
        } else {
            TakeDamage(hitData.dame);
            hitNormalState.hitData = hitData;
            ChangeState(hitNormalState);
        }
    }

    /// <summary>
    /// Arlet to ai
    /// </summary>
    /// <param name="stateID"></param>
    public override void AlertAI(StateID stateID) {
        aiControl.Alert(stateID);
    }

    void InitGamObject() {
        name = "NPC_" + currentPowerData.fighterName;
        _trans = transform;
        AnchorTransform = _trans.Find("BODY");

        GameObject findHelper = new GameObject();
        findHelper.transform.SetParent(AnchorTransform);
        findHelper.transform.localPosition = Vector3.zero;
        findHelper.transform.localScale = Vector3.one;

        EffectTransform = findHelper.transform;

        effectSpam = GetComponent<FighterEffectSpam>();
        effectSpam.Init();
        audioHandle = GetComponent<AudioHandle>();
        audioHandle.InitAudio(currentPowerData.soundData);
        ghostEffect = GetComponentInChildren<GhostEffect>();
        animator = GetComponent<SpineAnimator>();
        moveHandler = GetComponent<FighterMoveController2D>();
        AnchorTransform.Find("SPRITE").transform.localScale = new Vector3(15f, 15f, 1f);
        Vector3 scale = AnchorTransform.localScale;
        AnchorTransform.localScale = new Vector3(scale.x / Mathf.Abs(scale.x) * 1f, scale.y / Mathf.Abs(scale.y) * 1f, scale.z);
    }

    public void SetAtkIndex(int index) {
        currentAtkIndexLoop = index;
    }

    public override void OnPause() {
        audioHandle.PauseSound(SoundIndex.KI_CHARGE_LOOP);
    }
    /// <summary>
    /// Training mode takes no damage. With BoostPower, damage is scaled by 1.3 and rounded: 7
    /// becomes 9.1, then 9.
    /// </summary>
    private void TakeDamage(int dame) {
        if (TrainingMode) {
            return;
        }
        HP = (ObscuredInt)((int)HP - Mathf.RoundToInt(dame * (!SingletonMono<GameManager>.I.BoostPower ? 1f : 1.3f)));
    }

    /// <summary>
    /// A super move against an opponent in an attack combo is dropped entirely, and the opponent is
    /// never told of the hit.
    /// </summary>
    public override void hitOpponent(Vector3 position) {
        if (stateID == StateID.SuperMoveStateID && _oppenent.stateID == StateID.AtkComboStateID) {
            return;
        }
        HitData hitEnemy = GetHitData(HitIndex);

        // This branch is empty on purpose: the opponent's own hit handling sends the counter back.
        if (_oppenent.canCounterAtk && _oppenent.stateID == StateID.CounterStateID && hitEnemy.canCounter) {
        } else if (_oppenent.stateID == StateID.BlockStateID && !hitEnemy.canBreakBlock) {
            AtkReloadParam reloadState = new AtkReloadParam(false, true);
            currentState.ReloadState(reloadState);
            if (stateID == StateID.AtkComboStateID) {
                effectSpam.SpawnBlockFX(position);
                audioHandle.PlaySound(SoundIndex.HIT_3);
            }
        } else {
            if (hitEnemy.hitFx != null) {
                Transform fxObject = effectSpam.SpawnPrefab(hitEnemy.hitFx);
                // This effect is offset ten units toward the opponent, unlike the one-unit offset
                // used for counters.
                fxObject.position = position + GetOpDirection() * 10;
            }
            audioHandle.PlaySound(hitEnemy.hitSound);
            if (stateID == StateID.AtkComboStateID) {
                AtkReloadParam reloadState = new AtkReloadParam(true, false);
                currentState.ReloadState(reloadState);
            }
        }
        if (HitIndex == HitDataIndexName.SUPER_ATK_PUSH) {
            currentState.ReloadState(null);
        }
        // Apart from the early return, the opponent always gets the hit, including blocked and
        // countered ones, and its own state decides the outcome.
        _oppenent.OnGetHit(hitEnemy, position);
    }

    /// <summary>
    /// Sets the stats for the current power level from scratch: HP full and KI at half, so a maxKI
    /// of 100 starts at 50.
    /// </summary>
    public void LoadLevelPower()
    {
        ChangeAnimator(currentPowerData.animatorController);
        MaxKi = (ObscuredFloat)currentPowerData.maxKI;
        // Unlike PowerUpLevel, KI is reset here to half of the max rather than kept.
        KI = (ObscuredFloat)((float)MaxKi / 2f);
        MaxHP = (ObscuredInt)currentPowerData.maxHP;
        HP = (ObscuredInt)MaxHP;
        ComboCount = (ObscuredInt)currentPowerData.def;
        LoadData();
    }
}
