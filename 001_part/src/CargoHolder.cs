/*
 * Keeps a fixed-capacity stack of Cargo objects in a row along the holder's forward axis and
 * tracks where the next one goes. Cargo enters through AddCargo, which spawns CargoManager
 * prefabs, through AttachCargo or through Complete, and each of these goes through PushCargo. It
 * leaves from the back through PopBackCargo, called by DetachCargo, RemoveCargo or RequestAttach.
 * Each push or pop calls GrowSector, which updates addPosition, the forward offset of the row's
 * end, and moves the ShipEngine front collide point when an engine sits on the same object. The
 * inspector flags addPress and dropPress make Update add or drop one cargo.
 */
using System;
using UnityEngine;

[Serializable]
public class CargoHolder : MonoBehaviour
{
	public int capacity;
	public int cargoType;
	public bool addPress;
	public bool dropPress;

	/// <summary>
	/// Type of the cargo last added or detached, 0 when unknown; GetCargoDetachPosition reads it.
	/// </summary>
	private int lastType;
	private Cargo[] cargos;
	private int cargosInHolder;
	private float addPosition;
	private ShipEngine engine;
	private CargoHolder _knownCargo;

	public CargoHolder()
	{
		capacity = 10;
	}

	public virtual void Awake()
	{
		engine = (ShipEngine)GetComponent(typeof(ShipEngine));
		// One slot more than capacity; the capacity checks compare against cargosInHolder, not the
		// array length.
		cargos = new Cargo[capacity + 1];
		addPosition = 0;
	}

	public virtual void Start()
	{
		if (engine && addPosition == 0)
		{
			engine.frontCollidePoint.localPosition = new Vector3(0f, 0f, CargoManager.tractorColliderOffset);
		}
	}

	public virtual void Update()
	{
		if (addPress)
		{
			AddCargo(cargoType, 1);
			addPress = false;
		}
		if (dropPress)
		{
			DetachCargo(1);
			dropPress = false;
		}
	}

	public virtual Vector3 GetCargoHolderPosition(Cargo forCargo)
	{
		Vector3 result;
		if (addPosition != 0)
		{
			float halfLength = 0;
			if (forCargo != null)
			{
				halfLength = forCargo.cargoSize;
			}
			result = transform.position + transform.forward * (addPosition + halfLength);
		}
		else
		{
			result = transform.position + transform.forward * 3f;
		}
		return result;
	}

	public virtual Vector3 GetCargoHolderPosition(Cargo forCargo, bool forTransporter)
	{
		Vector3 position = GetCargoHolderPosition(forCargo);
		if (forCargo != null)
		{
			position -= (forCargo.cargoSize + 16f) * transform.forward;
		}
		if (addPosition == 0)
		{
			position -= transform.forward * 3f;
		}
		return position;
	}

	public virtual Vector3 GetCargoDetachPosition()
	{
		Vector3 result;
		if (lastType != 0)
		{
			// Starts from the row end, subtracts 3 and the tractor collider offset, then adds half
			// the last type's mesh depth.
			result = transform.position + transform.forward * (addPosition - 3f - CargoManager.tractorColliderOffset + CargoManager.GetCargoSize(lastType - 1).z / 2f);
		}
		else
		{
			result = transform.position - transform.forward * 6f;
		}
		return result;
	}

	public virtual void Complete(Cargo cargo)
	{
		cargo.transform.parent = transform;
		PushCargo(cargo);
	}

	public virtual Cargo RequestAttach(CargoHolder ch)
	{
		return PopBackCargo();
	}

	private void PushCargo(Cargo cargo)
	{
		cargosInHolder++;
		GrowSector(cargo.type, 1);
		int i = 0;
		while (i < cargos.Length)
		{
			if (cargos[i] == null)
			{
				cargos[i] = cargo;
				break;
			}
			i++;
		}
	}

	/// <summary>
	/// Takes the highest filled slot, while PushCargo fills the lowest empty one, so together they
	/// behave as a stack.
	/// </summary>
	private Cargo PopBackCargo()
	{
		cargosInHolder--;
		int i = cargos.Length - 1;
		while (i >= 0)
		{
			if (cargos[i] != null)
			{
				Cargo cargo = cargos[i];
				cargos[i] = null;
				GrowSector(cargo.type, -1);
				return cargo;
			}
			i--;
		}
		return null;
	}

	public virtual GameObject[] GetObjects()
	{
		// Same length as the slot array: filled entries come first and the remaining entries stay
		// null.
		GameObject[] objects = new GameObject[cargos.Length];
		int count = 0;
		int i = 0;
		while (i < cargos.Length)
		{
			if (cargos[i] != null)
			{
				objects[count++] = cargos[i].gameObject;
			}
			i++;
		}
		return objects;
	}

	public virtual Cargo GetCargoAt(int idx)
	{
		return idx < cargos.Length ? cargos[idx] : null;
	}

	public virtual int Count()
	{
		int count = 0;
		int i = 0;
		while (i < cargos.Length)
		{
			if (cargos[i] != null)
			{
				count++;
			}
			i++;
		}
		return count;
	}

	public virtual bool AddCargo(int type, int count)
	{
		bool _result;
		// Rejects a type outside 1..TotalCargos, a count below 1, or a batch that would overflow
		// capacity, changing nothing.
		if (type < 1 || type > CargoManager.TotalCargos())
		{
			_result = false;
		}
		else if (count < 1)
		{
			_result = false;
		}
		else if (cargosInHolder + count > capacity)
		{
			_result = false;
		}
		else
		{
			lastType = type;
			for (int i = 0; i < count; i++)
			{
				GameObject cargoObject = UnityEngine.Object.Instantiate(CargoManager.GetCargoPrefab(type - 1), transform.position, Quaternion.identity);
				cargoObject.transform.parent = transform;
				cargoObject.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
				Cargo cargo = (Cargo)cargoObject.GetComponent(typeof(Cargo));
				cargo.cargoSize = CargoManager.GetCargoSize(type - 1).z / 2f;
				// Local z reads addPosition before PushCargo grows it. Without an engine the first
				// cargo sits at 6 and later ones at the row end plus half their depth; with an
				// engine, tractorOffset and 3 are added as well.
				if (!engine)
				{
					if (addPosition == 0)
					{
						cargoObject.transform.localPosition = new Vector3(0f, 0f, 6f);
					}
					else
					{
						cargoObject.transform.localPosition = new Vector3(0f, 0f, addPosition + cargo.cargoSize);
					}
				}
				else
				{
					cargoObject.transform.localPosition = new Vector3(0f, 0f, CargoManager.tractorOffset + addPosition + cargo.cargoSize + 3f);
				}
				PushCargo(cargo);
			}
			_result = true;
		}
		return _result;
	}

	public virtual void DetachCargo(int count)
	{
		// Clamped to the counter, so asking for more than the load just empties the holder.
		count = Mathf.Min(count, cargosInHolder);
		int i = 0;
		while (i < count)
		{
			Cargo cargo = PopBackCargo();
			if (cargo == null)
			{
				lastType = 0;
				break;
			}
			// A container with no receiving holder is moved up one level by Detach itself.
			if (_knownCargo) cargo.gameObject.transform.parent = transform.parent;
			cargo.Detach(_knownCargo);
			lastType = cargo.type;
			i++;
		}
		// The holder given to the two-argument overload applies to this call only.
		_knownCargo = null;
	}

	public virtual void DetachCargo(int count, CargoHolder knownCargo)
	{
		_knownCargo = knownCargo;
		DetachCargo(count);
	}

	public virtual void RemoveCargo(int count, bool destroy)
	{
		count = Mathf.Min(count, cargosInHolder);
		int i = 0;
		while (i < count)
		{
			Cargo cargo = PopBackCargo();
			if (cargo == null)
			{
				lastType = 0;
				break;
			}
			lastType = cargo.type;
			if (destroy)
			{
				UnityEngine.Object.Destroy(cargo.gameObject);
			}
			else
			{
				cargo.gameObject.SetActive(false);
			}
			i++;
		}
		_knownCargo = null;
	}

	public virtual void AttachCargo(Cargo cargo)
	{
		if (cargosInHolder + 1 > capacity)
		{
			return;
		}
		PushCargo(cargo);
		cargo.Attach(this, addPosition);
	}

	/// <summary>
	/// Example with no engine and a depth-4 cargo: the first push takes addPosition from 0 to 0 −
	/// (2 − 3) = 1, then +4 = 5. A second push gives 5 − 3 + 4 = 6, and popping it gives 6 + 3 − 4
	/// = 5. Callers change cargosInHolder first, so the reset below sees the new count.
	/// </summary>
	private void GrowSector(int type, int growdir)
	{
		if (lastType == 0)
		{
			lastType = type;
		}
		Vector3 cargoSize = CargoManager.GetCargoSize(type - 1);
		if (engine)
		{
			if (addPosition == 0)
			{
				addPosition -= cargoSize.z / 2f - CargoManager.tractorOffset;
			}
			else
			{
				addPosition -= 3f * growdir;
			}
		}
		else
		{
			if (addPosition == 0)
			{
				addPosition -= cargoSize.z / 2f - 3f;
			}
			else
			{
				addPosition -= 3f * growdir;
			}
		}
		addPosition += cargoSize.z * growdir;
		if (growdir == -1 && cargosInHolder == 0)
		{
			addPosition = 0;
		}
		// The engine's front collide point follows the row end plus one full cargo depth, or sits
		// at the default offset when the row is empty.
		if (engine)
		{
			if (addPosition != 0)
			{
				engine.frontCollidePoint.localPosition = new Vector3(0f, 0f, addPosition + cargoSize.z);
			}
			else
			{
				engine.frontCollidePoint.localPosition = new Vector3(0f, 0f, CargoManager.tractorColliderOffset);
			}
		}
	}

	public virtual void Main()
	{
	}
}
