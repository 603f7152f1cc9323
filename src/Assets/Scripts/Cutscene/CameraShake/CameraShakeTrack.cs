/*
 * A Timeline track that holds camera-shake clips and binds them to a CameraController.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;


[TrackClipType(typeof(CameraShakeAsset))]
[TrackBindingType(typeof(CameraController))]
public class CameraShakeTrack : TrackAsset
{

}
