/*
 * Plays footstep sounds, sand footprints and run dust driven by animation curves. Each frame a
 * downward raycast classifies the ground, then the run button picks the run or walk pair of foot
 * curves, and a sign change counts as a strike: left on a rise through zero, right on a fall. A
 * strike leaves a footprint on sand and plays a random terrain clip unless the cooldown is active
 * or there is no movement input. Run particles follow animated speed and terrain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerFootsteps : MonoBehaviour
{
    public Transform leftFoot;
    public Transform rightFoot;
    /// <summary>
    /// Minimum gap in seconds between footstep sounds, shared by both feet and both curve pairs.
    /// </summary>
    [Range(0, 1)] public float footstepTime = .1f;

    [Header("Run Particles")]
    public ParticleSystem forestRunParticle;
    public ParticleSystem desertRunParticle;
    [Space(10)]
    public AudioClip[] grassFootsteps;
    public AudioClip[] sandFootsteps;
    public AudioClip[] metalFootsteps;
    public AudioClip[] waterFootsteps;
    public AudioClip[] stoneFootsteps;
    AudioSource audioSource;
    Animator animator;
    ObjectPooler objectPooler;

    bool canPlay = true;

    public enum TerrainType
    {
        Grass,
        Metal,
        Sand,
        Water,
        Path
    }

    public  enum LegType
    {
        Left,
        Right
    }

    /// <summary>
    /// Current and previous sample of each foot curve; comparing them reveals a zero crossing.
    /// </summary>
    float currentFootstepLeft;
    float lastFootstepLeft;
    float currentFootstepRight;
    float lastFootstepRight;

    float currentFootstepWalkLeft;
    float lastFootstepWalkLeft;
    float currentFootstepWalkRight;
    float lastFootstepWalkRight;

    float velocityX;
    float velocityY;


    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        animator = GetComponent<Animator>();
        objectPooler = ObjectPooler.instance;
    }

    // Update is called once per frame
    void Update()
    {
        TerrainType terrainType = RaycastTerrainType();

        // Run and walk animations use separate curve pairs, so the run button picks which pair is
        // tested.
        if(Input.GetButton("Run"))
        {
            SingleStep("FootstepLeft", ref currentFootstepLeft, ref lastFootstepLeft,
            LegType.Left, terrainType);

            SingleStep("FootstepRight", ref currentFootstepRight, ref lastFootstepRight,
            LegType.Right, terrainType);
            // The idle pair follows its curves, so a switch finds no stale crossing.
            lastFootstepWalkLeft = animator.GetFloat("FootstepWalkLeft");
            lastFootstepWalkRight = animator.GetFloat("FootstepWalkRight");
        }
        else
        {
            SingleStep("FootstepWalkLeft", ref currentFootstepWalkLeft, ref lastFootstepWalkLeft,
            LegType.Left, terrainType);

            SingleStep("FootstepWalkRight", ref currentFootstepWalkRight, ref lastFootstepWalkRight,
            LegType.Right, terrainType);
            lastFootstepLeft = animator.GetFloat("FootstepLeft");
            lastFootstepRight = animator.GetFloat("FootstepRight");
        }

        SetRunParticle(terrainType);
    }

    void SetRunParticle (TerrainType terrainType)
    {
        velocityX = Mathf.Abs(animator.GetFloat("VelocityX"));
        velocityY = Mathf.Abs(animator.GetFloat("VelocityY"));

        // Particles need either blend velocity above 0.75; with the controller's default runSpeed
        // 3.5 that is about 2.6 units per second. Grass uses forest dust and sand desert dust,
        // stopping the other.
        bool playRunParticle = Mathf.Max(velocityX, velocityY) > 0.75f;

        if(playRunParticle && terrainType == TerrainType.Grass)
        {
            desertRunParticle.Stop();

            if(!forestRunParticle.isPlaying)
            {
                forestRunParticle.Play();
            }
        }
        else if(playRunParticle && terrainType == TerrainType.Sand)
        {
            forestRunParticle.Stop();

            if(!desertRunParticle.isPlaying)
            {
                desertRunParticle.Play();
            }
        }
        else
        {
            forestRunParticle.Stop();
            desertRunParticle.Stop();
        }
    }

    /// <summary>
    /// Left foot: last -0.2, current 0.3 is a rise through zero and fires; the right fires on a
    /// fall such as 0.3 to -0.2. A sample of exactly 0 fires neither side and skips that crossing.
    /// </summary>
    void SingleStep (string curveName, ref float currentFootstep, ref float lastFootstep,
    LegType leg, TerrainType terrainType)
    {
        currentFootstep = animator.GetFloat(curveName);

        if (currentFootstep > 0 && lastFootstep < 0 && leg == LegType.Left)
        {
            // Footprints come before the sound check, so they appear even during the cooldown.
            if (terrainType == TerrainType.Sand)
            {
                MakeFootprint(leftFoot);
            }

            if (canPlay && CheckMovement())
            {
                // The cooldown starts before a clip is chosen; each terrain's array needs at least
                // one clip, and stone plays at 0.3 volume.
                StartCoroutine(footstepLimit());

                if (terrainType == TerrainType.Grass)
                {
                    audioSource.PlayOneShot(grassFootsteps[Random.Range(0, grassFootsteps.Length)]);
                }

                else if (terrainType == TerrainType.Sand)
                {
                    audioSource.PlayOneShot(sandFootsteps[Random.Range(0, sandFootsteps.Length)]);
                }

                else if (terrainType == TerrainType.Metal)
                {
                    audioSource.PlayOneShot(metalFootsteps[Random.Range(0, metalFootsteps.Length)]);
                }

                else if (terrainType == TerrainType.Water)
                {
                    audioSource.PlayOneShot(waterFootsteps[Random.Range(0, waterFootsteps.Length)]);
                }

                else if (terrainType == TerrainType.Path)
                {
                    audioSource.PlayOneShot(stoneFootsteps[Random.Range(0, stoneFootsteps.Length)], 0.3f);
                }
            }
        }

        else if (currentFootstep < 0 && lastFootstep > 0 && leg == LegType.Right)
        {
            // Mirror of the left branch, with the opposite crossing direction.
            if (terrainType == TerrainType.Sand)
            {
                MakeFootprint(rightFoot);
            }

            if (canPlay && CheckMovement())
            {
                StartCoroutine(footstepLimit());

                if (terrainType == TerrainType.Grass)
                {
                    audioSource.PlayOneShot(grassFootsteps[Random.Range(0, grassFootsteps.Length)]);
                }

                else if (terrainType == TerrainType.Sand)
                {
                    audioSource.PlayOneShot(sandFootsteps[Random.Range(0, sandFootsteps.Length)]);
                }

                else if (terrainType == TerrainType.Metal)
                {
                    audioSource.PlayOneShot(metalFootsteps[Random.Range(0, metalFootsteps.Length)]);
                }

                else if (terrainType == TerrainType.Water)
                {
                    audioSource.PlayOneShot(waterFootsteps[Random.Range(0, waterFootsteps.Length)]);
                }

                else if (terrainType == TerrainType.Path)
                {
                    audioSource.PlayOneShot(stoneFootsteps[Random.Range(0, stoneFootsteps.Length)], 0.3f);
                }
            }
        }

        // Stored every frame, strike or not, so the next call compares with this value.
        lastFootstep = currentFootstep;
    }

    /// <summary>
    /// Only sounds wait for footstepTime; footprints and curve tracking go on meanwhile.
    /// </summary>
    IEnumerator footstepLimit ()
    {
        canPlay = false;

        yield return new WaitForSeconds(footstepTime);

        canPlay = true;
    }

    void MakeFootprint(Transform foot)
    {
        // hasShoes comes from PlayerArmor's last SetArmor; the footprint copies the player's
        // facing.
        bool hasShoes = PlayerArmor.instance.hasShoes;

        Vector3 position = foot.position;
        Quaternion rotation = Quaternion.Euler(gameObject.transform.rotation.eulerAngles);

        if (hasShoes)
        {
            objectPooler.Spawn("FootprintShoes", position, rotation);
        }

        else
        {
            objectPooler.Spawn("Footprint", position, rotation);
        }
    }

    TerrainType RaycastTerrainType ()
    {
        RaycastHit hit;

        //Spawn the raycast upwards so it has a better chance to hit the ground
        Vector3 raycastPoisition = transform.position;
        raycastPoisition.y = raycastPoisition.y + 5;

        // 1 << 8 limits the ray to physics layer 8, with unlimited distance.
        LayerMask groundLayer = 1 << 8;

        if (Physics.Raycast(raycastPoisition, Vector3.down, out hit, Mathf.Infinity, groundLayer))
        {
            // Ground in the forest is grass; in desert or island it is sand unless Map uses its
            // overwritten position. Ground in other biomes, a miss, and any unlisted tag all end
            // as grass.
            if(hit.transform.CompareTag("Ground") && !hit.transform.CompareTag("MetalSound") && DayNightCycle.instance.currentBiome == BiomeType.Forest)
            {
                return TerrainType.Grass;
            }

            else if (hit.transform.CompareTag("Ground") && !hit.transform.CompareTag("MetalSound") && (
                       DayNightCycle.instance.currentBiome == BiomeType.Desert ||
                       DayNightCycle.instance.currentBiome == BiomeType.Island))
            {
                if(!Map.instance.useOverwrittenPosition)
                {
                    return TerrainType.Sand;
                }
                else
                {
                    return TerrainType.Grass;
                }
                
            }

            else if (hit.transform.CompareTag("MetalSound"))
            {
                return TerrainType.Metal;
            }

            else if (hit.transform.CompareTag("WaterSound"))
            {
                return TerrainType.Water;
            }

            else if (hit.transform.CompareTag("Path"))
            {
                return TerrainType.Path;
            }
        }

        return TerrainType.Grass;
    }
    /// <summary>
    /// Any nonzero raw axis counts; without movement input strikes still leave footprints but play
    /// no sound.
    /// </summary>
    bool CheckMovement()
    {
        if (Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
