// Stand-in for Simple Waypoint System's splineMove (SWS): moves its transform along its path's waypoints (a Catmull-Rom curve) at its speed, frame by frame, firing the waypoint's event as it reaches each one; it pauses, resumes, reverses, teleports and loops.
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public enum LoopType
        {
            none,
            loop
        }

        /// <summary>The path to follow when StartMove is called (SetPath gives a new one).</summary>
        public PathManager pathContainer;
        /// <summary>Starts from where the object stands, moving to the start waypoint first, instead of jumping onto it.</summary>
        public bool moveToPath;
        /// <summary>The waypoint the movement starts at.</summary>
        public int startPoint;
        /// <summary>Units per second along the path.</summary>
        public float speed = 5f;
        /// <summary>The ease over the whole way from the start to the end.</summary>
        public Ease easeType = Ease.Linear;
        public PathType pathType = PathType.CatmullRom;
        public PathMode pathMode = PathMode.Ignore;
        public LoopType loopType = LoopType.none;
        /// <summary>With loop, the path goes on from the last waypoint back to the first.</summary>
        public bool closeLoop;
        /// <summary>One event per waypoint, fired when the object reaches it; StartMove makes the list as long as the path.</summary>
        public List<UnityEvent> events = new List<UnityEvent>();

        Vector3[] waypoints;
        int[] route;
        PathCurve curve;
        float progress;
        int nextPoint;
        int lastReached = -1;
        int generation;
        bool moving, paused, reversed;
        Coroutine resumeRoutine;

        /// <summary>Stops, takes the new path and starts moving along it.</summary>
        public void SetPath(PathManager newPath)
        {
            Stop();
            pathContainer = newPath;
            StartMove();
        }

        /// <summary>Reads the path's waypoints where they stand now and moves from startPoint toward the last one.</summary>
        public void StartMove()
        {
            if (pathContainer == null) return;
            waypoints = pathContainer.GetPathPoints();
            while (events.Count < waypoints.Length) events.Add(new UnityEvent());
            if (events.Count > waypoints.Length) events.RemoveRange(waypoints.Length, events.Count - waypoints.Length);
            reversed = false;
            lastReached = -1;
            if (!moveToPath) transform.position = waypoints[startPoint];
            BuildRoute(startPoint, 1, moveToPath, 0);
            paused = false;
        }

        /// <summary>Stops moving where it is; a later StartMove or SetPath starts again.</summary>
        public void Stop()
        {
            StopResume();
            moving = false;
            paused = false;
            generation++;
        }

        /// <summary>Holds still; after seconds (when more than zero) it resumes by itself.</summary>
        public void Pause(float seconds)
        {
            StopResume();
            paused = true;
            if (seconds > 0f) resumeRoutine = StartCoroutine(ResumeAfter(seconds));
        }

        public void Resume()
        {
            StopResume();
            paused = false;
        }

        /// <summary>Turns back: from where it is to the waypoint it reached last, then on toward the other end.</summary>
        public void Reverse()
        {
            if (waypoints == null) return;
            reversed = !reversed;
            int from = lastReached >= 0 ? lastReached : route[route[0] < 0 ? 1 : 0];
            bool leadIn = (transform.position - waypoints[from]).sqrMagnitude > 1e-8f;
            BuildRoute(from, reversed ? -1 : 1, leadIn, leadIn ? 0 : 1);
        }

        /// <summary>Jumps onto the waypoint and moves on from it in the same direction; its event fires in the next frame.</summary>
        public void GoToWaypoint(int index)
        {
            if (waypoints == null) return;
            transform.position = waypoints[index];
            BuildRoute(index, reversed ? -1 : 1, false, 0);
        }

        /// <summary>A new speed from now on, the way already made kept.</summary>
        public void ChangeSpeed(float value)
        {
            speed = value;
        }

        IEnumerator ResumeAfter(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            resumeRoutine = null;
            paused = false;
        }

        void StopResume()
        {
            if (resumeRoutine != null) StopCoroutine(resumeRoutine);
            resumeRoutine = null;
        }

        /// <summary>
        /// The way ahead: from waypoint 'from' to the end in 'direction' (and, closing a loop, back to the first), led
        /// in from the current position when asked; the first 'skip' points count as reached already.
        /// </summary>
        void BuildRoute(int from, int direction, bool leadIn, int skip)
        {
            var indices = new List<int>();
            if (leadIn) indices.Add(-1);
            for (int i = from; i >= 0 && i < waypoints.Length; i += direction) indices.Add(i);
            if (closeLoop && loopType == LoopType.loop) indices.Add(direction > 0 ? 0 : waypoints.Length - 1);
            route = indices.ToArray();
            var points = new Vector3[route.Length];
            for (int i = 0; i < route.Length; i++) points[i] = route[i] < 0 ? transform.position : waypoints[route[i]];
            curve = new PathCurve(points);
            progress = 0f;
            nextPoint = skip;
            moving = true;
            generation++;
        }

        void Update()
        {
            if (!moving || paused) return;
            float length = curve.Length;
            progress = length > 0f ? Mathf.Min(progress + Time.deltaTime * speed / length, 1f) : 1f;
            float distance = Tween.Evaluate(easeType, progress) * length;
            transform.position = curve.PointAt(distance);
            int current = generation;
            while (nextPoint < route.Length && curve.DistanceOf(nextPoint) <= distance + 1e-4f)
            {
                int index = route[nextPoint++];
                if (index < 0) continue;
                lastReached = index;
                if (index < events.Count) events[index].Invoke();
                if (generation != current) return;
            }
            if (progress < 1f) return;
            if (loopType == LoopType.loop)
            {
                int first = reversed ? waypoints.Length - 1 : 0;
                if (!closeLoop) transform.position = waypoints[first];
                BuildRoute(first, reversed ? -1 : 1, false, closeLoop ? 1 : 0);
            }
            else
            {
                moving = false;
            }
        }
    }
}
