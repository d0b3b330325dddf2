using UnityEngine;

/// <summary>
/// Moves a traffic car sideways between three lanes at x = leftX, midX and rightX. Decide picks the
/// target lane and Move eases the car toward it.
/// </summary>
public class SwitchLine : MonoBehaviour
{
	public float midX;

	public float rightX = 0.326f;

	public float leftX = -0.326f;

	public float rethinkTime = 2f;

	public float rethinkRandomness = 1f;

	private bool rightLine;

	private bool leftLine;

	public LayerMask mask;

	public float forwardDistance = 0.25f;

	private Cars cars;

	private float desX;

	private void Start()
	{
		cars = GetComponent<Cars>();
	}

	private void OnDisable()
	{
		CancelInvoke("Move");
	}

	/// <summary>
	/// A car in an edge lane can only move to the middle, and only when the probe toward the middle
	/// finds nothing. A middle car takes the clear side, or a random side when both are clear. If
	/// both sides are blocked, it stays, or ends the glide under way.
	/// </summary>
	public void Decide()
	{
		// Cancelling first keeps a single repeating Move running, so two glides never compete for
		// desX; a glide that no new one replaces goes on at the end.
		bool gliding = IsInvoking("Move");
		CancelInvoke("Move");
		if (cars == null)
		{
			print(base.transform.name);
		}
		if (cars.carLine == CarLine.Left)
		{
			rightLine = CastRight();
			if (!rightLine)
			{
				desX = midX;
				// The lane is claimed at the start of the glide, before the car arrives.
				cars.carLine = CarLine.Mid;
				InvokeRepeating("Move", 0f, 0.02f);
			}
		}
		else if (cars.carLine == CarLine.Right)
		{
			leftLine = CastLeft();
			if (!leftLine)
			{
				desX = midX;
				cars.carLine = CarLine.Mid;
				InvokeRepeating("Move", 0f, 0.02f);
			}
		}
		else
		{
			rightLine = CastRight();
			leftLine = CastLeft();
			if (rightLine && !leftLine)
			{
				desX = leftX;
				cars.carLine = CarLine.Left;
				InvokeRepeating("Move", 0f, 0.02f);
			}
			else if (leftLine && !rightLine)
			{
				desX = rightX;
				cars.carLine = CarLine.Right;
				InvokeRepeating("Move", 0f, 0.02f);
			}
			else if (!rightLine && !leftLine)
			{
				// The integer Range excludes its maximum, so this gives 0 or 1.
				int side = UnityEngine.Random.Range(0, 2);
				if (side == 0)
				{
					desX = leftX;
					cars.carLine = CarLine.Left;
					InvokeRepeating("Move", 0f, 0.02f);
				}
				else
				{
					desX = rightX;
					cars.carLine = CarLine.Right;
					InvokeRepeating("Move", 0f, 0.02f);
				}
			}
		}
		if (gliding && !IsInvoking("Move"))
		{
			InvokeRepeating("Move", 0f, 0.02f);
		}
	}

	public void Move()
	{
		// Each 0.02 s tick covers 3.5% of the remaining gap, so the car never lands exactly and
		// the 0.02 tolerance ends the glide. For example, a 0.326 gap falls under 0.02 after about
		// 79 ticks, roughly 1.6 s.
		if (Mathf.Abs(base.transform.position.x - desX) > 0.02f)
		{
			base.transform.position = Vector3.Lerp(base.transform.position, new Vector3(desX, base.transform.position.y, base.transform.position.z), 0.035f);
		}
		else
		{
			CancelInvoke("Move");
		}
	}

	/// <summary>
	/// A hit on any of the three lines counts as occupied. The front and back lines end at the
	/// lane's x, forwardDistance ahead of and behind the car.
	/// </summary>
	public bool CastRight()
	{
		bool frontHit = Physics.Linecast(base.transform.position, new Vector3(rightX, base.transform.position.y, base.transform.position.z + forwardDistance), (int)mask);
		bool sideHit = Physics.Linecast(base.transform.position, base.transform.position + Vector3.right * rightX, (int)mask);
		bool backHit = Physics.Linecast(base.transform.position, new Vector3(rightX, base.transform.position.y, base.transform.position.z - forwardDistance), (int)mask);
		if (!frontHit && !sideHit && !backHit)
		{
			return false;
		}
		return true;
	}

	public bool CastLeft()
	{
		bool frontHit = Physics.Linecast(base.transform.position, new Vector3(leftX, base.transform.position.y, base.transform.position.z + forwardDistance), (int)mask);
		bool sideHit = Physics.Linecast(base.transform.position, base.transform.position + Vector3.right * leftX, (int)mask);
		bool backHit = Physics.Linecast(base.transform.position, new Vector3(leftX, base.transform.position.y, base.transform.position.z - forwardDistance), (int)mask);
		if (!frontHit && !sideHit && !backHit)
		{
			return false;
		}
		return true;
	}
}
