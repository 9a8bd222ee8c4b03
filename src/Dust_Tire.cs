/*
 * Drives the surface effects and tire state of one physics wheel. Collisions on layers 28 and 27
 * mark the wheel as on rock or on dirt, move the dust and chunk emitters to the contact point and
 * report the tire number through EventManager. Each frame, Update compares the wheel's surface
 * speed with its travel speed to choose the spin state and the friction material. It then enables
 * at most one rolling or skidding loop, plus the dust and chunk emission that fit the surface.
 * Hard head-on hits add to a damage count and switch the wheel to the flat tire.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class TireModels
{
	public GameObject normal;

	public GameObject flat;
}

public class Dust_Tire : MonoBehaviour
{
    public enum TireID
    {
        /// <summary>
        /// Numbering starts at 1, and this int value is what FireWheelsInContact receives.
        /// </summary>
        LeftFront = 1,
        RightFront,
        LeftRear,
        RightRear
    }

    public string[] activationTags = { "dirt", "rock" };

    public TireID tireID = TireID.LeftFront;

    public TireModels tireModels;

    public AudioSource flatSound;

    public GameObject dustEmitter;

    public GameObject chunkEmitter;

    private Color defaultColor;

    private ParticleSystem particleDust;

    private ParticleSystem particleChunk;

    public PhysicMaterial lowGrip;

    public PhysicMaterial mediumGrip;

    public PhysicMaterial highGrip;

    public int damage;

    public GameObject regularTire;

    public GameObject flatTire;

    public bool hasFlat;

    private AudioSource dirtRollSource;

    private AudioSource dirtSkidSource;

    private AudioSource rockRollSource;

    private AudioSource rockSkidSource;

    public AudioClip dirtRollClip;

    public AudioClip dirtSkidClip;

    public AudioClip rockRollClip;

    public AudioClip rockSkidClip;

    public float dirtRollVolume = 0.25f;

    public float dirtSkidVolume = 0.2f;

    public float rockRollVolume = 0.25f;

    public float rockSkidVolume = 0.2f;

    public float dirtRollPitch = 1f;

    public float dirtSkidPitch = 1f;

    public float rockRollPitch = 1f;

    public float rockSkidPitch = 1f;

    private bool onRock;

    private bool onDirt;

    private bool spinning;

    private bool skidding;

    private float slipAngle;

    /// <summary>
    /// Slip, in units per second, above which the wheel counts as spinning; at twice this value, a
    /// wheel that is not on dirt drops to low grip.
    /// </summary>
    private float slipThreshold = 4f;

    private ContactPoint hitPoint;

    private float radius;

    private float slipFactor;

    private int counter;

    private void OnEnable()
    {
        EventManager.OnNextTrack += OnNextTrack;
    }

    private void OnDisable()
    {
        EventManager.OnNextTrack -= OnNextTrack;
    }

    /// <summary>
    /// Builds a child object at the given local position with a new AudioSource for the clip.
    /// Looping sources start at volume 0, so they stay silent until Update sets their volume.
    /// </summary>
    private AudioSource CreateAudioSource(AudioClip clip, bool loop, bool playImmediately, Vector3 position)
    {
        GameObject audioObject = new GameObject("audio");
        audioObject.transform.parent = transform;
        audioObject.transform.localPosition = position;
        audioObject.transform.localRotation = Quaternion.identity;
        audioObject.AddComponent(typeof(AudioSource));
        audioObject.audio.clip = clip;
        audioObject.audio.playOnAwake = true;
        if (loop)
        {
            audioObject.audio.volume = 0f;
            audioObject.audio.loop = true;
        }
        else
        {
            audioObject.audio.loop = false;
        }
        if (playImmediately)
        {
            audioObject.audio.Play();
        }
        return audioObject.audio;
    }

    private void Start()
    {
        // The collider radius turns angular speed into surface speed for the slip test.
        radius = gameObject.GetComponent<SphereCollider>().radius;
        // Kept so that dirt dust can return to the emitter's own colour after rock has set it to
        // grey.
        defaultColor = dustEmitter.GetComponent<ParticleSystem>().startColor;
        particleDust = dustEmitter.GetComponent<ParticleSystem>();
        particleDust.enableEmission = false;
        particleChunk = chunkEmitter.GetComponent<ParticleSystem>();
        particleChunk.enableEmission = false;
        dirtRollSource = CreateAudioSource(dirtRollClip, true, true, Vector3.zero);
        dirtSkidSource = CreateAudioSource(dirtSkidClip, true, true, Vector3.zero);
        rockRollSource = CreateAudioSource(rockRollClip, true, true, Vector3.zero);
        rockSkidSource = CreateAudioSource(rockSkidClip, true, true, Vector3.zero);
    }

    private void Update()
    {
        dirtRollSource.volume = GameManager.SFX * dirtRollVolume;
        dirtSkidSource.volume = GameManager.SFX * dirtSkidVolume;
        rockRollSource.volume = GameManager.SFX * rockRollVolume;
        rockSkidSource.volume = GameManager.SFX * rockSkidVolume;
        // Pitch follows wheel spin, clamped to 0.5–3: 45 rad/s gives 1.6, while 6 rad/s gives 0.3
        // and is raised to 0.5.
        float pitchFactor = rigidbody.angularVelocity.magnitude / 30f + 0.1f;
        if (pitchFactor > 3f)
        {
            pitchFactor = 3f;
        }
        if (pitchFactor < 0.5f)
        {
            pitchFactor = 0.5f;
        }
        dirtRollSource.pitch = dirtRollPitch * pitchFactor;
        dirtSkidSource.pitch = dirtSkidPitch * pitchFactor;
        rockRollSource.pitch = rockRollPitch * pitchFactor;
        rockSkidSource.pitch = rockSkidPitch * pitchFactor;
        // The flags, in order, are dirt skid, dirt roll, rock skid, rock roll, dust and chunks.
        // All start false, so a slow or airborne wheel silences every loop and stops both
        // emitters.
        bool dirtSkid = false;
        bool dirtRoll = false;
        bool rockSkid = false;
        bool rockRoll = false;
        bool dust = false;
        bool chunks = false;
        // Surface speed minus travel speed: with radius 0.5 and 30 rad/s the surface moves at 15,
        // so at 5 m/s the slip is 10, which is above 8, and the wheel counts as spinning.
        slipFactor = rigidbody.angularVelocity.magnitude * radius - rigidbody.velocity.magnitude;
        if (slipFactor > slipThreshold * 2f)
        {
            // Hard spin gives medium grip on dirt and low grip on rock or when there is no surface
            // contact.
            spinning = true;
            skidding = false;
            if (onDirt)
            {
                gameObject.collider.sharedMaterial = mediumGrip;
            }
            else
            {
                gameObject.collider.sharedMaterial = lowGrip;
            }
        }
        else if (slipFactor > slipThreshold)
        {
            spinning = true;
            skidding = false;
            gameObject.collider.sharedMaterial = mediumGrip;
        }
        else
        {
            spinning = false;
            skidding = false;
            gameObject.collider.sharedMaterial = highGrip;
        }
        // Effects begin above 0.7 rad/s, where this ratio passes 0.02.
        if (rigidbody.angularVelocity.magnitude / 35f > 0.02f)
        {
            particleDust.enableEmission = true;
            if (onRock)
            {
                // Dust size grows with spin; for example, 7 rad/s gives 0.2.
                particleDust.startSize = rigidbody.angularVelocity.magnitude / 35f;
                particleDust.startColor = Color.grey;
                if (spinning)
                {
                    dust = true;
                    rockSkid = true;
                }
                else if (skidding)
                {
                    rockSkid = true;
                    dust = true;
                }
                else
                {
                    rockRoll = true;
                    dust = false;
                }
            }
            else if (onDirt)
            {
                particleDust.startSize = rigidbody.angularVelocity.magnitude / 35f;
                // Dirt always throws dust, and chunks fly only while the wheel spins or skids.
                dust = true;
                if (spinning)
                {
                    dirtSkid = true;
                    chunks = true;
                }
                else if (skidding)
                {
                    dirtSkid = true;
                    chunks = true;
                }
                else
                {
                    dirtRoll = true;
                    chunks = false;
                }
                particleDust.startColor = defaultColor;
            }
        }
        // Applying every flag each frame switches off whatever the chosen case did not select.
        dirtRollSource.enabled = dirtRoll;
        dirtSkidSource.enabled = dirtSkid;
        rockRollSource.enabled = rockRoll;
        rockSkidSource.enabled = rockSkid;
        particleDust.enableEmission = dust;
        particleChunk.enableEmission = chunks;
    }

    private void OnCollisionEnter(Collision col)
    {
        // A hit counts when it is faster than 15 and aimed almost straight along the contact
        // normal.
        if (col.relativeVelocity.magnitude > 15f && col.contacts.Length > 0 && Vector3.Dot(col.relativeVelocity.normalized, col.contacts[0].normal) > 0.75f)
        {
            damage++;
            // From the second counted hit onward, each hit calls GiveFlat, which fires 15 damage
            // again.
            if (damage > 1)
            {
                GiveFlat();
                flatSound.Play();
            }
        }
        Vector3 contactPosition;
        // Layer 28 sets the rock flag and layer 27 the dirt flag; both report contact and move the
        // emitters to the first contact point.
        if (col.gameObject.layer == 28)
        {
            EventManager.FireWheelsInContact((int)tireID);
            // Without contacts, hitPoint and the emitter positions keep their previous values.
            if (col.contacts.Length>0)
            {
                hitPoint = col.contacts[0];
                contactPosition = hitPoint.point;
                chunkEmitter.transform.position = contactPosition;
                dustEmitter.transform.position = contactPosition;
            }
            onRock = true;
        }
        else if (col.gameObject.layer == 27)
        {
            EventManager.FireWheelsInContact((int)tireID);
            if (col.contacts.Length>0)
            {
                hitPoint = col.contacts[0];
                contactPosition = hitPoint.point;
                chunkEmitter.transform.position = contactPosition;
                dustEmitter.transform.position = contactPosition;
            }
            onDirt = true;
        }
    }

    private void OnCollisionExit(Collision col)
    {
        // Any exit clears both flags, whichever collider left; they are set again only on the next
        // OnCollisionEnter.
        onRock = false;
        onDirt = false;
    }

    private IEnumerator SetWheelInContact()
    {
        yield return new WaitForFixedUpdate();
        EventManager.FireWheelsInContact((int)tireID);
    }

    /// <summary>
    /// Switches to the flat tire: the regular tire's collider turns off, the flat tire object and
    /// model turn on, and the sound plays and 15 damage fires.
    /// </summary>
    public void GiveFlat()
    {
        regularTire.GetComponent<Collider>().enabled = false;
        flatTire.SetActive(true);
        tireModels.normal.SetActive(false);
        tireModels.flat.SetActive(true);
        flatSound.Play();
        EventManager.FireDamage(15);
    }

    public bool IsColliding()
    {
        if (onRock || onDirt)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the first contact of the last rock or dirt collision, or a default ContactPoint if
    /// there has been none.
    /// </summary>
    public ContactPoint HitPoint()
    {
        return hitPoint;
    }

    private void OnNextTrack()
    {
        onRock = false;
        onDirt = false;
    }
}
