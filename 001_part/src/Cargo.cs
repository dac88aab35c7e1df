/*
 * Moves a cargo object onto a CargoHolder once Detach or Attach has set a target point and the two
 * flags. Update then eases position and rotation toward that point each frame and snaps into place
 * once closer than one unit. A detached cargo then hands itself to CargoHolder.Complete, while an
 * attached one is reparented under the holder with zero local rotation.
 */
using System;
using UnityEngine;

[Serializable]
public class Cargo : MonoBehaviour
{
	public int type;
	public float cargoSize;
	public bool attached;

	private float speed;
	private bool inHolder;
	private CargoHolder cargoHolder;
	private Vector3 holderPosition;

	public Cargo()
	{
		attached = true;
		speed = 2f;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (attached == false && inHolder == false)
		{
			// The Lerp factor deltaTime × speed closes only a share of the remaining gap, about 3%
			// per frame at 60 fps with speed 2, so the under-1-unit check below is what actually
			// ends the move.
			transform.position = Vector3.Lerp(transform.position, holderPosition, Time.deltaTime * speed);
			Quaternion targetRotation = cargoHolder.transform.rotation;
			targetRotation *= Quaternion.AngleAxis(180f, Vector3.up);
			transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * speed);
			if ((transform.position - holderPosition).magnitude < 1f)
			{
				inHolder = true;
				transform.position = holderPosition;
				targetRotation = cargoHolder.transform.rotation;
				targetRotation *= Quaternion.AngleAxis(180f, Vector3.up);
				transform.rotation = targetRotation;
				cargoHolder.Complete(this);
			}
		}
		else if (attached == true && inHolder == true)
		{
			transform.position = Vector3.Lerp(transform.position, holderPosition, Time.deltaTime * speed);
			transform.rotation = Quaternion.Lerp(transform.rotation, cargoHolder.transform.rotation, Time.deltaTime * speed);
			if ((transform.position - holderPosition).magnitude < 1f)
			{
				inHolder = false;
				transform.position = holderPosition;
				transform.parent = cargoHolder.transform;
				transform.localEulerAngles = Vector3.zero;
			}
		}
	}

	public virtual void Detach(CargoHolder ch)
	{
		attached = false;
		cargoHolder = ch;
		if (cargoHolder)
		{
			inHolder = false;
			holderPosition = cargoHolder.GetCargoHolderPosition(this);
		}
		else
		{
			// With no holder, both flags are left in a state neither Update branch handles, so the
			// cargo stays where it is, lifted one level up the hierarchy.
			inHolder = true;
			transform.parent = transform.parent.parent;
		}
	}

	public virtual void Attach(CargoHolder ch, float offset)
	{
		attached = true;
		inHolder = true;
		cargoHolder = ch;
		holderPosition = ch.transform.position + ch.transform.forward * offset;
	}

	public virtual void Main()
	{
	}
}
