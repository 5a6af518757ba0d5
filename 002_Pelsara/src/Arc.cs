/*
 * Plain data for circular arcs: Arc extends SingleArc's center, radius and angle with two axis
 * vectors and an arc length, and only Arc is Serializable.
 */
using System;
using UnityEngine;

[Serializable]
public struct Arc
{
        public Vector3 center;
        public Vector3 axisOne;
        public Vector3 axisTwo;
        public float radius;
        public float angle;
        public float arcLength;
}

public struct SingleArc
{
        public Vector3 center;
        public float radius;
        public float angle;
}
