/*
 * Follows the waypoint graph through trigger contacts. The first waypoint entered starts a route.
 * Each time the current target is reached, the route advances one step, and SetTarget reports the
 * new target and whether a turn lies ahead. _route[0] is the last point reached, _route[1] the
 * target, and _lengths[i] the distance from _route[i] to _route[i+1].
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PixelGTA.Scripts
{
	public class WayPointTracker : MonoBehaviour
	{
		private NavMeshAgent _agent;
		private List<float> _lengths;
		private List<WayPoint> _route;
		private WayPoint _wp;
		public string CollisionTag;

		public event Action<Transform, bool> SetTarget;

		public Transform NextTarget
		{
			get { return _route == null ? null : _route[1].transform; }
		}

		public float MinimalDistanceToTarget
		{
			get { return _agent.stoppingDistance; }
			set { _agent.stoppingDistance = value; }
		}

		private bool IsCloseEnough
		{
			get { return RemainingDistance < MinimalDistanceToTarget; }
		}

		public float RemainingDistance
		{
			get
			{
				return _route[1] ? Vector3.Distance(transform.position, _route[1].transform.position) : Mathf.Infinity;
			}
		}

		public float RemainingDistancePerCent
		{
			// Share of the current leg still left. For example, 5 units left on a 20-unit leg
			// gives 0.25.
			get { return RemainingDistance / _lengths[0]; }
		}

		private WayPoint GetNextWayPoint()
		{
			_route.RemoveAt(0);
			_lengths.RemoveAt(0);
			int count = _route.Count;
			// After the oldest point is dropped, extends the route by one waypoint past its
			// current end.
			AddNextWayPoint(_route[count - 2], _route[count - 1]);
			return _route[1];
		}

		public float GetRouteLength(int routeLength)
		{
			float length = 0;
			if (routeLength > _lengths.Count) routeLength = _lengths.Count;
			for (int i = 0; i < routeLength; i++) length += _lengths[i];
			return length;
		}

		public List<WayPoint> CreateRoute(WayPoint startPoint, int routeLength = 3)
		{
			_route = new List<WayPoint>();
			_lengths = new List<float>();
			WayPoint nextWp = startPoint;
			_route.Add(startPoint);
			WayPoint prevWp = null;
			// With the default length 3 the route is [start, a, b], and only the start-to-a
			// distance is recorded, because the first call has no previous point.
			for (int i = 1; i < routeLength; i++)
			{
				WayPoint tmpWp = AddNextWayPoint(prevWp, nextWp);
				prevWp = nextWp;
				nextWp = tmpWp;
			}
			return _route;
		}

		private void OnTriggerExit(Collider col)
		{
			if (col.tag != GameData.WayPointTag) return;
		}

		private void OnTriggerEnter(Collider col)
		{
			CollisionTag = col.tag;
			if (col.tag != GameData.WayPointTag) return;
			_wp = col.GetComponent<WayPoint>();
			if (_route == null)
			{
				CreateRoute(_wp);
				if (SetTarget != null) SetTarget.Invoke(_route[1].transform, IsTurnAhead());
			}
			else if (_wp == _route[1])
			{
				// Only reaching the current target advances the route. Other waypoints entered are
				// ignored.
				if (SetTarget != null) SetTarget.Invoke(GetNextWayPoint().transform, IsTurnAhead());
			}
		}

		private bool IsTurnAhead()
		{
			// True on a U-turn, or when the legs into and out of the target are dominated by
			// different axes. For example, (0,0,0)->(10,0,1) is x-dominant and (10,0,1)->(11,0,20)
			// is z-dominant, so a turn is reported. Needs at least three route points.
			return _route[0] == _route[2] || CompareWPDeltas(0);
		}

		private bool CompareWPDeltas(int n)
		{
			return CompareDeltas(n) ^ CompareDeltas(n + 1);
		}

		private bool CompareDeltas(int n)
		{
			if (_route[n + 1] == null) throw (new NullReferenceException("Deadend at " + _route[n].gameObject.name));
			return Mathf.Abs(_route[n].transform.position.x - _route[n + 1].transform.position.x) >
			       Mathf.Abs(_route[n].transform.position.z - _route[n + 1].transform.position.z);
		}

		private WayPoint AddNextWayPoint(WayPoint prevWp, WayPoint wp)
		{
			if (wp == null) throw (new NullReferenceException("Deadend at " + prevWp.gameObject.name));
			WayPoint nextWp = wp.NextWaypoint();
			while (nextWp == prevWp && wp.Waypoints.Count > 1) nextWp = wp.NextWaypoint();
			if (prevWp) _lengths.Add(Vector3.Distance(prevWp.transform.position, wp.transform.position));
			_route.Add(nextWp);
			return nextWp;
		}

		private void OnDisable()
		{
			// Cleared so the first waypoint entered after re-enabling starts a fresh route.
			_route = null;
			_lengths = null;
		}

		private void Start()
		{
			_agent = GetComponent<NavMeshAgent>();
		}
	}
}
