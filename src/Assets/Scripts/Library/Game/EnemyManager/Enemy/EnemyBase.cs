/*
 * Base for objects tossed up from below the screen. InitBasicInfo runs once from a subclass Awake
 * and caches camera bounds, collider size, spawn and despawn heights, components, and slow or
 * normal physics settings. Initialize runs on each pool reuse: it places the object at a random x
 * below the screen and launches it. Update ignores the object until its vertical speed turns
 * negative, then rotates it and checks for despawn every frame. Subclasses add DoEffect for
 * slashes and may replace checkDead.
 */
using UnityEngine;
using PelbeLor.Library;
using System.Collections.Generic;
using PelbeLor.Library.Unity;

public abstract class EnemyBase : MonoBehaviour
                                , IEnemy
                                , IObjectPool
{
    #region Member
    /// <summary>
    /// World position of the top-right screen corner. Its x and y are used as half-extents around
    /// zero: the spawn range is ±x and the bottom edge is -y.
    /// </summary>
    Vector3 m_cameraSize;
    public Vector3 CameraSize
    {
        get { return m_cameraSize; }
    }

    float m_currentAngle;
    float m_destinationAngle;
    public float SetDestinationAngle
    {
        set { m_destinationAngle = value; }
    }

    float m_colliderMaxSize;
    public float GetColliderMaxSize
    {
        get { return m_colliderMaxSize;}
    }

    float m_createPosX;

    float m_createPosY;

    float m_destroyPosY;
    public float DestroyPosY
    {
        get { return m_destroyPosY;}
    }

    Rigidbody2D m_rigidbody;
    public Rigidbody2D GetRigidbody
    {
        get { return m_rigidbody; }
    }

    Animator m_animator;
    public Animator GetAnimator
    {
        get { return m_animator; }
    }

    GameObject m_doEffectParticle;

    Vector2 m_beforeVelocity;

    bool m_isInit;
    public bool SetIsInit
    {
        set { m_isInit = value; }
    }

    bool m_isDrop;
    public bool IsDrop
    {
        get { return m_isDrop; }
        set { m_isDrop = value; }
    }

    /// <summary>
    /// Keyed by slow mode: true gives launch force 0.43 and gravity 0.2, false gives 1 and 1.
    /// </summary>
    Dictionary<bool,PhysicalData> m_physicalData;

    /// <summary>
    /// Spin speed factor. InitCreatePos resets it to 0.5 and each Rotate adds the frame time, so
    /// the spin accelerates.
    /// </summary>
    float m_angle;

    /// <summary>
    /// Set by subclasses once a slash has taken effect. The base checkDead then does not treat
    /// leaving the screen as a miss.
    /// </summary>
    protected bool m_doEffect;

    bool m_isSlashed;
    public bool IsSlashed
    {
        set { m_isSlashed = value; }
    }

    BoxCollider2D m_collider;

    public bool GetSlashed()
    {
        return m_isSlashed;
    }
#endregion

    public abstract SpawnType GetSpawnType();
    public virtual void InitBasicInfo()
    {
        m_cameraSize = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight));

        m_collider = GetComponentInChildren<BoxCollider2D>();
        Vector2 boxColliderSize = GetComponentInChildren<BoxCollider2D>().size;
        // The larger collider side sets how far below the screen the object spawns and is
        // destroyed.
        if (boxColliderSize.x > boxColliderSize.y)
        {
            m_colliderMaxSize = boxColliderSize.x;
        }
        else
        {
            m_colliderMaxSize = boxColliderSize.y;
        }

        // Example: with camera y 5 and max size 1, destroy y is -8 and create y is (-8 - 5) / 2 =
        // -6.5. The object spawns between the bottom edge and the destroy line.
        m_destroyPosY    = m_colliderMaxSize * -3 - m_cameraSize.y;

        m_createPosX     = m_cameraSize.x - 0.5f;

        m_createPosY     = (m_destroyPosY - m_cameraSize.y) / 2;

        m_rigidbody      = GetComponent<Rigidbody2D>();
        m_animator       = GetComponent<Animator>();
        // effect
        m_doEffectParticle = transform.Find("Nomal").gameObject;
        float slowPowerRate = 0.43f;
        float slowGravity = 0.2f;
        float normalPowerRate = 1f;
        m_physicalData = new Dictionary<bool, PhysicalData>();
        m_physicalData.Add(true, new PhysicalData(slowPowerRate, slowGravity));
        m_physicalData.Add(false, new PhysicalData(normalPowerRate, normalPowerRate));

        m_isSlashed = false;
    }
    public virtual Vector3 InitCreatePos()
    {
        Vector3 vec3 = new Vector3();

        // Random x within half a unit of either screen edge.
        vec3.x = Random.Range(-m_createPosX, m_createPosX);

        vec3.y = m_createPosY;
        vec3.z = 0;

        m_angle = 0.5f;

        return vec3;
    }

    public virtual void Initialize()
    {
        // m_isInit stays false through SetPhysicalData, so this call does a full random launch
        // instead of rescaling. The position is set first because the launch aims from the
        // rigidbody's x.
        m_isInit = false;
        // 초기 위치 지정
        transform.position = InitCreatePos();

        bool isSlow = GameManager.Instance.gameWorld.GetFishEffectTimer.IsSpecial(
                      EffectState.kSlow);
        SetPhysicalData(isSlow);
             
        m_isDrop = false;

        // 회전값 초기화
        m_currentAngle = 0;

        m_isInit = true;

        m_isSlashed = false;
    }

    public bool CheckDrop()
    {
     return  m_rigidbody.velocity.y < 0 ? true : false;
    }
    public void Rotate()
    {
        // While the tutorial slice stage is holding the fish, it does not rotate.
        if (TMonoSingleton<TutorialManager>.Instance.CurrentTutorialState == TutorialState.kSlice)
        {
            TutorialSlice tutorialSlice = (TutorialSlice)TMonoSingleton<TutorialManager>.Instance.TutorialStage[TutorialState.kSlice];
            if (tutorialSlice.GetFishObjectHold)
            {
                return;
            }
        }
        // At 0.5 factor and 0.02 s frames, the angle grows 0.5 degrees per frame. It stops once it
        // reaches the destination and may overshoot by one step.
        if (m_currentAngle < m_destinationAngle)
        {
        m_currentAngle += Time.deltaTime * m_angle * 50;
        }
        // Only z is replaced, so the 0 or 180 degree y facing set at launch is kept.
        Vector3 rotate = transform.localEulerAngles;
        rotate.z = m_currentAngle;
        transform.rotation = Quaternion.Euler(rotate);

        m_angle += Time.deltaTime;
    }

    public void SetPhysicalData(bool _isSlow)
    {
        // After initialization, a call only swaps gravity and multiplies the current velocity by
        // the chosen mode's rate, for example 0.43 for slow.
        if (!m_isInit)
        {
            m_physicalData[_isSlow].SetPhysicalData(m_rigidbody);
        }
        else
        {
            m_rigidbody.gravityScale = m_physicalData[_isSlow].GravityRate;
            m_rigidbody.velocity *= m_physicalData[_isSlow].ForceRate;
        }
    }
    public void ParticleSetActive(bool _isAct)
    {
        m_doEffectParticle.SetActive(_isAct);
    }

    #region IObjectpool
    public bool isReusable()
    {
        return !gameObject.activeSelf;
    }
    #endregion

    void Update()
    {
        // While rising, the object only watches for the apex. Rotation and despawn start once it
        // falls.
        if (!IsDrop)
        {
            if (CheckDrop()) this.IsDrop = true;

            return;
        }
        Rotate();
        checkDead();
    }

    protected virtual void checkDead()
    {
        // Triggers at the bottom screen edge. An uncut object resets the continuous combo, which
        // also counts a Miss, unless combo fever is on. It is then handed back to the world.
        if (transform.position.y < -m_cameraSize.y)
        {
            if (!m_doEffect)
            {
                if (!GameManager.Instance.gameWorld.IsComboFeverTime)
                {
                    GameManager.Instance.gameWorld.GetInputSystem.InitContinuousComboCnt();
                }
            }

            GameManager.Instance.gameWorld.RemoveSpawnObject(this);
        }
    }

    // 퍼펙트인지 파악
    protected bool isPerfect()
    {
        Vector2 touchedPos = GameManager.Instance.gameWorld.GetInputSystem.GetPos();
        // Offset from the object to the last touch, rotated by the collider parent's rotation. The
        // cut is perfect when the rotated x is within 0.2, for example (0.15, 1) passes and (0.3,
        // 0) fails.
        Vector2 originalPos = new Vector2(touchedPos.x - transform.position.x,
                                          touchedPos.y - transform.position.y);

        Vector2 slopedPoint = m_collider.transform.parent.rotation * originalPos;

        float range = 0.2f;

        if (range > Mathf.Abs(slopedPoint.x))
        {
            return true;
        }
        return false;
    }
}

/// <summary>
/// Launch settings for one physics mode: a multiplier on launch velocity and a gravity scale.
/// </summary>
public class PhysicalData
{
    public float ForceRate;
    public float GravityRate;

    public PhysicalData(float _forceRate, float _gravityRate)
    {
        GravityRate = _gravityRate;
        ForceRate = _forceRate;
    }
    public void SetPhysicalData(Rigidbody2D _rigidbody)
    {
        Vector3 cameraSize = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, 
                                                           Camera.main.pixelHeight));
        _rigidbody.gravityScale = GravityRate;
        float directionX;
        // Picks a screen side at random, since Random.Range over ints excludes the upper bound.
        if (Random.Range(0, 2) == 0)
        {
            directionX = 1;
        }
        else
        {
            directionX = -1;
        }

        float velocityY;
        velocityY = Random.Range(14f, 16f);

        // Time for an upward speed vy to return to its launch height. With the default gravity
        // -9.81 and vy 15, that is about 3.06 s.
        float timeY = (-2*velocityY)/Physics2D.gravity.y;

        // Horizontal speed that reaches the chosen edge's x by the time the object is back at
        // launch height.
        float velocityX = ((cameraSize.x*((directionX < 0) ? -1 : 1)) - _rigidbody.position.x) / timeY;

        // If the object starts almost at the chosen edge, the speed would be under 0.5, so it aims
        // at the other edge instead.
        if (Mathf.Abs(velocityX) < 0.5f)
        {
            directionX *= -1;
            velocityX = ((cameraSize.x * ((directionX < 0) ? -1 : 1)) - _rigidbody.position.x) / timeY;
        }

        float vel = 0;

        // One time in three the speed is 20 to 75 percent of the full value; otherwise it is 75 to
        // 100 percent.
        int select = Random.Range(0, 3);

        if (select == 0)
        {
            vel = Random.Range(velocityX * 0.2f, velocityX * 0.75f);
        }
        else
        {
            vel = Random.Range(velocityX * 0.75f, velocityX);
        }

        _rigidbody.velocity = new Vector2(vel, velocityY) * ForceRate;

        // Faces the sprite by travel direction: 180 degrees on y when moving right, 0 when moving
        // left.
        float angleY = (directionX < 0) ? 0 : 180;
        _rigidbody.transform.localRotation = Quaternion.Euler(new Vector3(0, angleY, 0));
    }
}
