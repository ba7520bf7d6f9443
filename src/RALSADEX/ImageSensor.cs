using UnityEngine;

namespace RALSADEX
{
    /// <summary>
    /// An avatar's image sensor: the container of its camera, which renders through ImageSynthesis.
    /// </summary>
    public class ImageSensor : SensorBase
    {
        private ImageSynthesis imageSynthesis;

        public ImageSynthesis ImageSynthesis
        {
            get
            {
                if (imageSynthesis == null)
                {
                    imageSynthesis = GetComponentInChildren<ImageSynthesis>(true);
                }
                return imageSynthesis;
            }
        }
    }
}
