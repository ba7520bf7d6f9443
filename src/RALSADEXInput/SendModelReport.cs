/*
 * Loads a model through the AddModelCommand path, checks it against structural rules and records
 * errors and warnings in an AssetBundleReporter, then destroys the model and unloads the cached
 * asset bundles. End runs the synchronous checks and the base setup, then clears isDone so the
 * command stays pending while the Test coroutine runs on the simulation manager. Test yields,
 * checks joints, lights and mesh colliders, yields again and calls EndTest, which is the only
 * place that sets isDone on success.
 */
using System.Collections;
using RALSADEX;
using UnityEngine;

namespace RALSADEXInput
{
    public class SendModelReport : AddModelCommand
    {
        /// <summary>
        /// Recreated at the start of each End, so every run begins with an empty report.
        /// </summary>
        private AssetBundleReporter reporter;

        /// <summary>
        /// When true, the root GameObject must have a MeshFilter whose shared mesh is readable.
        /// </summary>
        public bool flex;

        protected override void End(GameObject obj)
        {
            reporter = new AssetBundleReporter();

            // A failed download skips every check and goes straight to teardown.
            if (obj == null)
            {
                reporter.Add(FBOutput.MessageType.error, "Failed to download asset bundle.");
                EndTest(obj);
                return;
            }

            // Checked before base.End, which adds a Rigidbody when one is missing, so this sees
            // the model as it came from the bundle.
            if (obj.GetComponent<Rigidbody>() == null)
            {
                reporter.Add(FBOutput.MessageType.error, "This model doesn't have a Rigidbody.");
            }
            base.End(obj);
            // base.End sets isDone to true; clearing it keeps the command pending until EndTest.
            isDone = false;

            SimulationManager.Instance.StartCoroutine(Test(obj));
        }

        /// <summary>
        /// We have to wait for two frames for Awake calls to call each other.
        /// </summary>
        private IEnumerator Test(GameObject obj)
        {
            yield return Utils.eof;
            // Hull, joint and light checks apply only when the hierarchy holds more than one
            // Rigidbody, the same test base.End uses to choose a CachedCompositeObject.
            if (obj.GetComponentsInChildren<Rigidbody>().Length > 1)
            {
                bool hasHull = false;
                // Iterating a Transform visits direct children only, so a Generated Colliders
                // object deeper down doesn't count.
                foreach (Transform child in obj.transform)
                {
                    if (child.name == "Generated Colliders")
                    {
                        hasHull = true;
                    }
                }
                if (!hasHull)
                {
                    reporter.Add(FBOutput.MessageType.error, "Root object doesn't have colliders.");
                }
                foreach (Joint joint in obj.GetComponentsInChildren<Joint>())
                {
                    if (joint.connectedBody == null)
                    {
                        reporter.Add(FBOutput.MessageType.error, "Joint " + joint.name + " doesn't have a connecting body.");
                    }
                    if (joint is HingeJoint)
                    {
                        var hingeJoint = (HingeJoint)joint;
                        // Limits of min -45 and max 45 with useLimits off give a warning; all-zero
                        // limits never do.
                        if ((hingeJoint.limits.max != 0) || (hingeJoint.limits.min != 0))
                        {
                            if (!hingeJoint.useLimits)
                            {
                                reporter.Add(FBOutput.MessageType.warning, "HingeJoint " + hingeJoint.name + " has limits: " 
                                    + hingeJoint.limits.min + " " + hingeJoint.limits.max + " but useLimits is false.");
                            }
                        }
                        if (hingeJoint.useMotor)
                        {
                            if (hingeJoint.motor.targetVelocity != 0)
                            {
                                reporter.Add(FBOutput.MessageType.warning, "Motor " + joint.name + " has target velocity " + hingeJoint.motor.targetVelocity 
                                    + " (should be 0).");
                            }
                        }
                        if (hingeJoint.useSpring && hingeJoint.spring.targetPosition != 0)
                        {
                            reporter.Add(FBOutput.MessageType.warning, "Spring " + joint.name + " has target position " + hingeJoint.spring.targetPosition 
                                + " (should be 0).");
                        }
                    }
                    else if (joint is ConfigurableJoint)
                    {
                        var asConfigurableJoint = (ConfigurableJoint)joint;
                        // Vector3.Equals compares components exactly, so an axis of (1, 0, 0)
                        // against (0.9999, 0, 0) is an error.
                        if (!asConfigurableJoint.axis.Equals(asConfigurableJoint.secondaryAxis))
                        {
                            reporter.Add(FBOutput.MessageType.error, "ConfigureableJoint " + asConfigurableJoint.name + "'s axis doesn't match its secondary axis.");
                        }
                        // The angular checks are errors and the linear ones warnings; together
                        // they accept only a joint that moves along its X axis within limits.
                        if (asConfigurableJoint.angularXMotion != ConfigurableJointMotion.Locked)
                        {
                            reporter.Add(FBOutput.MessageType.error, "ConfigureableJoint " + asConfigurableJoint.name + "'s Angular X Motion isn't Locked.");
                        }
                        if (asConfigurableJoint.angularYMotion != ConfigurableJointMotion.Locked)
                        {
                            reporter.Add(FBOutput.MessageType.error, "ConfigureableJoint " + asConfigurableJoint.name + "'s Angular Y Motion isn't Locked.");
                        }
                        if (asConfigurableJoint.angularZMotion != ConfigurableJointMotion.Locked)
                        {
                            reporter.Add(FBOutput.MessageType.error, "ConfigureableJoint " + asConfigurableJoint.name + "'s Angular Z Motion isn't Locked.");
                        }
                        if (asConfigurableJoint.xMotion != ConfigurableJointMotion.Limited)
                        {
                            reporter.Add(FBOutput.MessageType.warning, "ConfigureableJoint " + asConfigurableJoint.name + " X Motion isn't Limited.");
                        }
                        if (asConfigurableJoint.yMotion != ConfigurableJointMotion.Locked)
                        {
                            reporter.Add(FBOutput.MessageType.warning, "ConfigureableJoint " + asConfigurableJoint.name + " Y Motion isn't Locked.");
                        }
                        if (asConfigurableJoint.zMotion != ConfigurableJointMotion.Locked)
                        {
                            reporter.Add(FBOutput.MessageType.warning, "ConfigureableJoint " + asConfigurableJoint.name + " Z Motion isn't Locked.");
                        }
                    }
                }
                // For a Light on the root, the parent is the scene root that base.End assigned,
                // not the model.
                foreach (Light l in obj.GetComponentsInChildren<Light>())
                {
                    if (l.transform.parent.GetComponent<Rigidbody>() == null)
                    {
                        reporter.Add(FBOutput.MessageType.error, "Light " + l.name + " doesn't have a Rigidbody.");
                    }
                    if (l.transform.parent.GetComponent<FixedJoint>() == null)
                    {
                        reporter.Add(FBOutput.MessageType.error, "Light " + l.name + " doesn't have a FixedJoint.");
                    }
                }
            }
            if (flex)
            {
                if (!obj.GetComponent<MeshFilter>().sharedMesh.isReadable)
                {
                    reporter.Add(FBOutput.MessageType.error, "Non-readable mesh (should be readable!)");
                }
            }
            // Mesh collider checks run for every model, single or composite.
            foreach (MeshCollider m in obj.GetComponentsInChildren<MeshCollider>())
            {
                if (m.sharedMesh == null)
                {
                    reporter.Add(FBOutput.MessageType.error, "MeshCollider " + m.name + " doesn't have a mesh.");
                    continue;
                }
                else if (!m.sharedMesh.isReadable)
                {
                    reporter.Add(FBOutput.MessageType.error, "MeshCollider " + m.name + " doesn't have a readable mesh.");
                }
            }
            // Teardown waits one more Utils.eof yield after the last check.
            yield return Utils.eof;
            EndTest(obj);
        }

        private void EndTest(GameObject go)
        {
            // Destroys the model by its id through the scene root's cache.
            SimulationManager.Instance.sceneRoot.DestroyInCache(id);
            // Static on AssetBundleCommand<GameObject>, so it unloads every bundle in the cache
            // shared by all GameObject-loading commands, not only this one, and clears the set of
            // names marked as loading.
            UnloadAssetBundles();
            isDone = true;
        }
    }
}
