/*
 * Automatic turret. Start adds a child sphere trigger of viewRadius linked to this turret, while
 * currentTarget is a public field set from outside. Each frame with a target and energy, it turns
 * toward the target and fires when it has line of sight; each shot costs energy and is followed by
 * a shotTime cooldown. Without a target it eases back to its base rotation.
 */
using System.Collections;
using UnityEngine;

public class TurretInteraction : Interactable, IEnergyUser
{
	public int damage;

	public float viewRadius = 6f;

	public float rotationSpeed = 2f;

	public float shotTime = 1.5f;

	private bool nextShot = true;

	[Space(10f)]
	public GameObject boltIcon;

	public Transform turretTop;

	public Transform raycastPoint;

	public ParticleSystem shotParticle;

	public AudioClip[] shotSounds;

	[Space(10f)]
	public Collider currentTarget;

	private EnergyUser energy;

	private Renderer turretRenderer;

	private AudioSource audioSource;

	private void Start()
	{
		audioSource = GetComponent<AudioSource>();
		// Damage is copied to the particle's AttackInfo once, so later changes to damage are not
		// applied.
		shotParticle.GetComponent<AttackInfo>().damage = damage;
		energy = GetComponent<EnergyUser>();
		turretRenderer = turretTop.GetComponent<Renderer>();
		CreateViewTrigger();
	}

	private void Update()
	{
		SetDefaultRotation();
		if (!(currentTarget == null) && energy.hasEnergy)
		{
			RotateToTarget(currentTarget.transform.position);
			Shot();
		}
	}

	public override void Interaction()
	{
		base.Interaction();
		EndInteraction();
	}

	public override void EndInteraction()
	{
		base.EndInteraction();
	}

	void IEnergyUser.GetEnergy(EnergyUser energy)
	{
		if (!energy.hasEnergy)
		{
			boltIcon.SetActive(value: true);
		}
		else
		{
			boltIcon.SetActive(value: false);
		}
	}

	private void Shot()
	{
		if (IsEnemyVisible(currentTarget) && energy.hasEnergy && nextShot && energy.hasEnergy)
		{
			StartCoroutine(ShotCoroutine());
		}
	}

	private IEnumerator ShotCoroutine()
	{
		// nextShot stays false until shotTime passes, so Shot can start only one coroutine at a
		// time.
		nextShot = false;
		shotParticle.Play();
		if (shotSounds.Length != 0)
		{
			int num = Random.Range(0, shotSounds.Length);
			audioSource.PlayOneShot(shotSounds[num]);
		}
		energy.TakeEnergyInstant();
		yield return new WaitForSeconds(shotTime);
		nextShot = true;
	}

	private bool IsEnemyVisible(Collider collider)
	{
		Vector3 direction = collider.bounds.center - raycastPoint.position;
		RaycastHit hitInfo;
		int layerMask = 15360;
		// 15360 covers layers 10 to 13, and the target counts as visible only if it is the first
		// collider hit within 20 units.
		if (Physics.Raycast(raycastPoint.position, direction, out hitInfo, 20f, layerMask) && hitInfo.collider == collider)
		{
			return true;
		}
		return false;
	}

	public void RotateToTarget(Vector3 targetPosition)
	{
		Vector3 normalized = (targetPosition - turretTop.position).normalized;
		// Zeroing y limits the turn to the vertical axis.
		normalized.y = 0f;
		Quaternion b = Quaternion.LookRotation(normalized);
		// Lerp closes a fraction of the gap each frame; for example, rotationSpeed 2 at 60 fps
		// moves about 3% of the remaining angle.
		turretTop.rotation = Quaternion.Lerp(turretTop.rotation, b, Time.deltaTime * rotationSpeed);
	}

	private void SetDefaultRotation()
	{
		// The return runs only while the top is seen by a camera and its yaw, truncated to whole
		// degrees, is at least 1.
		if (!(currentTarget != null) && turretRenderer.isVisible && (int)turretTop.rotation.eulerAngles.y >= 1)
		{
			turretTop.rotation = Quaternion.Lerp(turretTop.rotation, base.transform.rotation, Time.deltaTime * rotationSpeed);
		}
	}

	private void CreateViewTrigger()
	{
		GameObject gameObject = new GameObject("ViewTrigger");
		gameObject.transform.SetParent(base.transform, worldPositionStays: false);
		gameObject.AddComponent<SphereCollider>().radius = viewRadius;
		gameObject.GetComponent<SphereCollider>().isTrigger = true;
		gameObject.layer = 23;
		gameObject.AddComponent<TurretViewTrigger>().turret = this;
		// A kinematic Rigidbody lets Unity raise trigger events for the child without physics
		// moving it.
		Rigidbody rigidbody = gameObject.AddComponent<Rigidbody>();
		rigidbody.isKinematic = true;
		rigidbody.useGravity = false;
	}
}
