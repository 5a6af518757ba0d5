/*
 * A serializable record that pairs a snapshot camera location ID with local position, rotation and
 * scale, a pose animation, shader replacements, and shadow offsets and type.
 */
using System;
using Pelsara.LaneRacers.Snapshots.Camera;
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Snapshots {

  [Serializable]
  public class CameraLocationPositionSettings {

    public SnapshotCameraLocationID cameraID;

    public Vector3 localPosition;

    public Vector3 localEulerAngles;

    /// <summary>
    /// Scale defaults to one, so a new entry does not start at zero size.
    /// </summary>
    public Vector3 localScale = new Vector3(1f, 1f, 1f);

    public Animation poseAnimation;

    public ShaderReplacement[] shaderReplacements;

    public float shadowCameraVerticalOffset;

    public float shadowVerticalOffset;

    public float shadowSizeOffset;

    public ShadowType shadowType;
  }
}
