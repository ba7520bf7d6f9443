/*
 * Avatar component that lists itself in the scene root's avatars under its ID while enabled, and
 * turns its pose, sensor orientation, camera settings and ID-pass measurements into FlatBuffers
 * byte arrays. Awake fills ImageSensor and Rigidbody, and every output method reads them, so those
 * methods only work after Awake. Each method makes its own builder and either returns the finished
 * bytes or appends them as a new frame to the caller's NetMQ message. The ID-pass methods render
 * the sensor's renderers into an array with one renderer index per pixel, where a negative value
 * means that no renderer covers the pixel.
 */
using System.Collections.Generic;
using System.Linq;
using FlatBuffers;
using NetMQ;
using RALSADEX;
using UnityEngine;

/// <summary>
/// An avatar: a body with an image sensor, listed in the scene root's avatars by its ID while it
/// is enabled.
/// </summary>
public abstract class AvatarBase : MonoBehaviour
{
    /// <summary>
    /// The avatar ID.
    /// </summary>
    public string id;

    /// <summary>
    /// Both are set only in Awake; outside this class they are read-only.
    /// </summary>
    public ImageSensor ImageSensor { get; private set; }
    public Rigidbody Rigidbody { get; private set; }

    /// <summary>
    /// The image sensor's transform, which holds the avatar's sensors.
    /// </summary>
    public Transform SensorContainer => ImageSensor.transform;

    protected virtual void Awake()
    {
        // Passing true includes inactive children, so a sensor that starts disabled is still
        // found; CaptureImages checks whether it is active before it renders.
        ImageSensor = GetComponentInChildren<ImageSensor>(true);
        Rigidbody = GetComponent<Rigidbody>();
    }

    /// <summary>
    /// Gives null when no SimulationManager instance exists, and then OnEnable and OnDisable skip
    /// the avatar list.
    /// </summary>
    private static ProcGenSceneRoot SceneRoot => SimulationManager.Instance == null ? null : SimulationManager.Instance.sceneRoot;

    protected virtual void OnEnable()
    {
        if (SceneRoot != null && id != null)
        {
            // The indexer overwrites any entry with the same ID, so the avatar enabled most
            // recently is the one that is listed.
            SceneRoot.avatars[id] = this;
        }
    }

    protected virtual void OnDisable()
    {
        // The entry is removed only if it still refers to this avatar, so disabling an avatar that
        // another has replaced under the same ID leaves the newer one listed.
        if (SceneRoot != null && id != null && SceneRoot.avatars.TryGetValue(id, out AvatarBase avatar) && ReferenceEquals(avatar, this))
        {
            SceneRoot.avatars.Remove(id);
        }
    }

    /// <summary>
    /// Adds the avatar to the object cache.
    /// </summary>
    public virtual void Cache()
    {
        SimulationManager.Instance.sceneRoot.CacheAvatar<AvatarBase, CachedAvatar>(this, id);
    }

    /// <summary>
    /// The avatar's pose. The avatars with a rigidbody override this to add its velocities and mass.
    /// </summary>
    public virtual byte[] GetOutputData()
    {
        FlatBufferBuilder fbb = new FlatBufferBuilder(1);
        // The ID string is created before the table starts because FlatBuffers can't build other
        // objects while a table is open; the Vector3 and Quaternion structs are written inline,
        // which is allowed.
        StringOffset idOffset = fbb.CreateString(id);

        FBOutput.AvatarNonKinematic.StartAvatarNonKinematic(fbb);
        FBOutput.AvatarNonKinematic.AddPosition(fbb, FBOutput.Vector3.CreateVector3(fbb, transform.position.x, transform.position.y, transform.position.z));
        FBOutput.AvatarNonKinematic.AddForward(fbb, FBOutput.Vector3.CreateVector3(fbb, transform.forward.x, transform.forward.y, transform.forward.z));
        FBOutput.AvatarNonKinematic.AddRotation(fbb, FBOutput.Quaternion.CreateQuaternion(fbb, transform.rotation.x, transform.rotation.y, transform.rotation.z, transform.rotation.w));
        FBOutput.AvatarNonKinematic.AddId(fbb, idOffset);
        FBOutput.AvatarNonKinematic.FinishAvatarNonKinematicBuffer(fbb, FBOutput.AvatarNonKinematic.EndAvatarNonKinematic(fbb));

        // Finish writes the root offset, and SizedByteArray returns only the bytes in use, not the
        // builder's whole buffer.
        return fbb.SizedByteArray();
    }

    /// <summary>
    /// An avatar without a segmentation colour of its own reports black.
    /// </summary>
    public virtual byte[] GetSegmentationColorData()
    {
        FlatBufferBuilder fbb = new FlatBufferBuilder(1);
        StringOffset idOffset = fbb.CreateString(id);

        FBOutput.AvatarSegmentationColor.StartAvatarSegmentationColor(fbb);
        // The colour is always black here; subclasses can override this method to report their own
        // colour.
        FBOutput.AvatarSegmentationColor.AddSegmentationColor(fbb, FBOutput.Color.CreateColor(fbb, 0, 0, 0));
        FBOutput.AvatarSegmentationColor.AddId(fbb, idOffset);
        FBOutput.AvatarSegmentationColor.FinishAvatarSegmentationColorBuffer(fbb, FBOutput.AvatarSegmentationColor.EndAvatarSegmentationColor(fbb));

        return fbb.SizedByteArray();
    }

    /// <summary>
    /// The image sensor's rotation and forward direction.
    /// </summary>
    public byte[] GetImageSensorOutputData()
    {
        Transform sensor = ImageSensor.transform;
        FlatBufferBuilder fbb = new FlatBufferBuilder(1);
        StringOffset idOffset = fbb.CreateString(id);

        FBOutput.ImageSensors.StartImageSensors(fbb);
        FBOutput.ImageSensors.AddAvatarId(fbb, idOffset);
        FBOutput.ImageSensors.AddRotation(fbb, FBOutput.Quaternion.CreateQuaternion(fbb, sensor.rotation.x, sensor.rotation.y, sensor.rotation.z, sensor.rotation.w));
        FBOutput.ImageSensors.AddForward(fbb, FBOutput.Vector3.CreateVector3(fbb, sensor.forward.x, sensor.forward.y, sensor.forward.z));
        FBOutput.ImageSensors.FinishImageSensorsBuffer(fbb, FBOutput.ImageSensors.EndImageSensors(fbb));

        return fbb.SizedByteArray();
    }

    /// <summary>
    /// Appends the image sensor's image as a PNG, unless the sensor is disabled.
    /// </summary>
    public void CaptureImages(ref NetMQMessage data)
    {
        if (!ImageSensor.isActiveAndEnabled)
        {
            return;
        }
        FlatBufferBuilder fbb = new FlatBufferBuilder(1);
        StringOffset idOffset = fbb.CreateString(id);
        // The sensor renders a new image on every call.
        VectorOffset imageOffset = FBOutput.Images.CreateImageVectorBlock(fbb, ImageSensor.ImageSynthesis.RenderImage());
        FBOutput.Images.FinishImagesBuffer(fbb, FBOutput.Images.CreateImages(fbb, idOffset, imageOffset));
        data.Append(fbb.SizedByteArray());
    }

    /// <summary>
    /// Appends the camera's projection matrix and world-to-camera matrix.
    /// </summary>
    public void SendCameraMatrices(ref NetMQMessage data)
    {
        Camera camera = ImageSensor.ImageSynthesis.ImgCamera;
        FlatBufferBuilder fbb = new FlatBufferBuilder(1);
        StringOffset idOffset = fbb.CreateString(id);
        VectorOffset projectionOffset = FBOutput.CameraMatrices.CreateProjectionMatrixVectorBlock(fbb, ToFloats(camera.projectionMatrix));
        VectorOffset cameraOffset = FBOutput.CameraMatrices.CreateCameraMatrixVectorBlock(fbb, ToFloats(camera.worldToCameraMatrix));
        FBOutput.CameraMatrices.FinishCameraMatricesBuffer(fbb, FBOutput.CameraMatrices.CreateCameraMatrices(fbb, idOffset, projectionOffset, cameraOffset));
        data.Append(fbb.SizedByteArray());
    }

    /// <summary>
    /// Appends the camera's vertical and horizontal field of view in degrees.
    /// </summary>
    public void SendFieldOfView(ref NetMQMessage data)
    {
        Camera camera = ImageSensor.ImageSynthesis.ImgCamera;
        // Derives the horizontal field of view from the vertical one and the aspect ratio. For
        // example, 60° with an aspect of 16/9 gives 2·atan(tan 30°·1.778) ≈ 91.5°.
        float horizontal = 2 * Mathf.Atan(Mathf.Tan(camera.fieldOfView * Mathf.Deg2Rad / 2) * camera.aspect) * Mathf.Rad2Deg;
        FlatBufferBuilder fbb = new FlatBufferBuilder(1);
        StringOffset idOffset = fbb.CreateString(id);
        FBOutput.FieldOfView.FinishFieldOfViewBuffer(fbb, FBOutput.FieldOfView.CreateFieldOfView(fbb, idOffset, camera.fieldOfView, horizontal));
        data.Append(fbb.SizedByteArray());
    }

    /// <summary>
    /// Appends the mean grayscale value (0 to 1) of the ID pass.
    /// </summary>
    public void SendIdPassGrayscale(ref NetMQMessage data)
    {
        ImageSynthesis synthesis = ImageSensor.ImageSynthesis;
        Renderer[] renderers = synthesis.GetRenderers();
        // Luma weights turn each renderer's object colour into one gray value; the array lines up
        // with renderers, so a pixel's renderer index also indexes grays. Pure red gives 0.299.
        float[] grays = renderers.Select(r => ImageSynthesis.GetObjectColor(r)).Select(c => 0.299f * c.r + 0.587f * c.g + 0.114f * c.b).ToArray();
        int[] pass = synthesis.RenderIdPass(renderers);
        // Empty pixels add 0 but are still counted in the divisor. For example, pixels [0, 0, -1,
        // 1] with grays [0.5, 1] give (0.5 + 0.5 + 0 + 1) / 4 = 0.5. An empty pass gives 0.
        float grayscale = pass.Length == 0 ? 0 : pass.Sum(i => i < 0 ? 0 : grays[i]) / pass.Length;

        FlatBufferBuilder fbb = new FlatBufferBuilder(1);
        StringOffset idOffset = fbb.CreateString(id);
        FBOutput.IdPassGrayscale.FinishIdPassGrayscaleBuffer(fbb, FBOutput.IdPassGrayscale.CreateIdPassGrayscale(fbb, idOffset, grayscale));
        data.Append(fbb.SizedByteArray());
    }

    /// <summary>
    /// Appends the segmentation colours seen in the ID pass, as r, g, b bytes; black isn't one.
    /// </summary>
    public void SendIdPassSegmentationColors(ref NetMQMessage data)
    {
        ImageSynthesis synthesis = ImageSensor.ImageSynthesis;
        Renderer[] renderers = synthesis.GetRenderers();
        List<byte> colors = new List<byte>();
        // The first Distinct looks up each renderer only once, and the second removes colours that
        // several renderers share once they are cast to byte-sized Color32.
        foreach (Color32 c in synthesis.RenderIdPass(renderers).Where(i => i >= 0).Distinct().Select(i => (Color32)ImageSynthesis.GetObjectColor(renderers[i])).Distinct())
        {
            if (c.r != 0 || c.g != 0 || c.b != 0)
            {
                colors.AddRange(new[] { c.r, c.g, c.b });
            }
        }

        FlatBufferBuilder fbb = new FlatBufferBuilder(1);
        StringOffset idOffset = fbb.CreateString(id);
        VectorOffset colorsOffset = FBOutput.IdPassSegmentationColors.CreateSegmentationColorsVectorBlock(fbb, colors.ToArray());
        FBOutput.IdPassSegmentationColors.FinishIdPassSegmentationColorsBuffer(fbb, FBOutput.IdPassSegmentationColors.CreateIdPassSegmentationColors(fbb, idOffset, colorsOffset));
        data.Append(fbb.SizedByteArray());
    }

    /// <summary>
    /// Appends for each object the share of its pixels that other objects hide (0 to 1); an object
    /// out of view, or not in the cache, is fully occluded.
    /// </summary>
    public void SendOcclusion(ref NetMQMessage data, int[] objectIds)
    {
        ImageSynthesis synthesis = ImageSensor.ImageSynthesis;
        Renderer[] renderers = synthesis.GetRenderers();
        int[] pass = synthesis.RenderIdPass(renderers);
        float[] occlusion = new float[objectIds.Length];
        for (int i = 0; i < objectIds.Length; i++)
        {
            CachedObjectBase co = SimulationManager.Instance.sceneRoot.GetCachedObject(objectIds[i], out bool exists);
            // An ID that isn't cached, or has no renderers, gives an empty set, so alone is empty,
            // unoccluded is 0 and the result is 1.
            HashSet<Renderer> own = new HashSet<Renderer>(exists && co.renderers != null ? co.renderers : new Renderer[0]);
            Renderer[] alone = renderers.Where(own.Contains).ToArray();
            // Renders only this object's renderers, which counts the pixels it would cover if
            // nothing were in front of it; this is one extra render for each requested ID.
            int unoccluded = synthesis.RenderIdPass(alone).Count(p => p >= 0);
            // Pixels of the full scene pass that belong to this object's renderers.
            int visible = pass.Count(p => p >= 0 && own.Contains(renderers[p]));
            // For example, 200 unobstructed pixels and 150 visible pixels give 1 − 150/200 = 0.25.
            occlusion[i] = unoccluded == 0 ? 1 : 1 - visible / (float)unoccluded;
        }

        FlatBufferBuilder fbb = new FlatBufferBuilder(1);
        StringOffset idOffset = fbb.CreateString(id);
        VectorOffset idsOffset = FBOutput.Occlusion.CreateIdsVectorBlock(fbb, objectIds);
        VectorOffset occlusionOffset = FBOutput.Occlusion.CreateOcclusionVectorBlock(fbb, occlusion);
        FBOutput.Occlusion.FinishOcclusionBuffer(fbb, FBOutput.Occlusion.CreateOcclusion(fbb, idOffset, idsOffset, occlusionOffset));
        data.Append(fbb.SizedByteArray());
    }

    /// <summary>
    /// Appends the screen point (pixels, and depth in front of the camera) of a world position.
    /// </summary>
    public void SendScreenPosition(ref NetMQMessage data, Vector3 position, int id)
    {
        // Gives x and y in pixels and z as the distance in world units in front of the camera.
        Vector3 screen = ImageSensor.ImageSynthesis.ImgCamera.WorldToScreenPoint(position);
        FlatBufferBuilder fbb = new FlatBufferBuilder(1);
        // The parameter id shadows the field, so this.id is the avatar ID, while id is the integer
        // written by AddId.
        StringOffset idOffset = fbb.CreateString(this.id);

        FBOutput.ScreenPosition.StartScreenPosition(fbb);
        FBOutput.ScreenPosition.AddId(fbb, id);
        FBOutput.ScreenPosition.AddAvatarId(fbb, idOffset);
        FBOutput.ScreenPosition.AddPosition(fbb, FBOutput.Vector3.CreateVector3(fbb, screen.x, screen.y, screen.z));
        FBOutput.ScreenPosition.FinishScreenPositionBuffer(fbb, FBOutput.ScreenPosition.EndScreenPosition(fbb));
        data.Append(fbb.SizedByteArray());
    }

    public void SetDrag(float drag, float angularDrag)
    {
        // Requires a Rigidbody on the avatar's own GameObject, which Awake looked up.
        Rigidbody.drag = drag;
        Rigidbody.angularDrag = angularDrag;
    }

    private static float[] ToFloats(Matrix4x4 matrix)
    {
        float[] floats = new float[16];
        for (int i = 0; i < 16; i++)
        {
            // The single-index Matrix4x4 indexer is column-major, so floats[i] holds row i % 4 of
            // column i / 4.
            floats[i] = matrix[i];
        }
        return floats;
    }
}
