/*
 * Material commands that load a cached asset-bundle material and switch it to the Standard shader
 * while keeping its render queue. AddMaterial finishes at once. The two report variants wait one
 * yield on Utils.eof in a coroutine and then unload the material asset bundles; the properties
 * variant also adds the render queue and six float properties to a reporter first.
 */
using System.Collections;
using FBOutput;
using RALSADEX;
using UnityEngine;

namespace RALSADEXInput
{
    public class AddMaterial : AddMaterialCommand
    {
        protected override void End(Material obj)
        {
            isDone = true;
        }
    }

    /// <summary>
    /// isDone is set only at the end of the coroutine, so the command stays pending across the
    /// yield.
    /// </summary>
    public class SendMaterialReport : AddMaterialCommand
    {
        AssetBundleReporter reporter;

        protected override void End(Material obj)
        {
            reporter = new AssetBundleReporter();

            SimulationManager.Instance.StartCoroutine(Test());
        }

        private IEnumerator Test()
        {
            yield return Utils.eof;

            AssetBundleCommand<Material>.UnloadAssetBundles();

            isDone = true;
        }
    }

    public class SendMaterialPropertiesReport : AddMaterialCommand
    {
        AssetBundleReporter reporter;

        protected override void End(Material obj)
        {
            reporter = new AssetBundleReporter();

            SimulationManager.Instance.StartCoroutine(Test(obj));
        }

        private IEnumerator Test(Material obj)
        {
            yield return Utils.eof;

            // The render queue is reported first, then each property as "name value".
            reporter.Add(MessageType.message, "RenderQueue " + obj.renderQueue);

            ReportProperty(obj, "_BumpScale");
            ReportProperty(obj, "_UVSec");
            ReportProperty(obj, "_Mode");
            ReportProperty(obj, "_SrcBlend");
            ReportProperty(obj, "_DstBlend");
            ReportProperty(obj, "_ZWrite");

            AssetBundleCommand<Material>.UnloadAssetBundles();

            isDone = true;
        }

        private void ReportProperty(Material obj, string property)
        {
            reporter.Add(MessageType.message, property + " " + obj.GetFloat(property));
        }
    }

    /// <summary>
    /// Works on the cached material itself, since Instanitate returns it without copying.
    /// </summary>
    public abstract class AddMaterialCommand : AddObjectCommand<Material>
    {
        protected override Material Instanitate()
        {
            return AssetBundleCommand<Material>.cache[name].obj;
        }

        protected sealed override void InitObject()
        {
            // The queue is saved before the shader swap and written back after it.
            int queue = obj.renderQueue;
            obj.shader = Shader.Find("Standard");
            obj.renderQueue = queue;
        }
    }
}
