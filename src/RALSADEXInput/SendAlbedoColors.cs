/*
 * Sends each cached object's first material color as four bytes (RGBA) next to the object IDs, in
 * an AlbedoColors FlatBuffer. ResizeArrays fills the color array once from the base class's
 * objectIDs and cachedObjects. GetData serializes whatever that array holds, so the colors sent
 * change only when the arrays are resized again.
 */
using RALSADEX;

namespace RALSADEXInput {    
    public class SendAlbedoColors : SendObjectsDataCommand<SendAlbedoColors>
    {
        private byte[] colors = new byte[0];
        
        protected override void ResizeArrays()
        {
            // Four bytes per ID, in objectIDs order, so object i's color starts at byte 4*i.
            colors = new byte[objectIDs.Length * 4];
            var index = 0;
            for (int i = 0; i < objectIDs.Length; i++)
            {
                var color = cachedObjects[i].renderers[0].materials[0].color;
                // Each channel in the 0..1 range is scaled by 255 and the cast truncates: 0.5
                // becomes 127.5, stored as 127.
                colors[index] = (byte)(color.r * 255f);
                colors[index + 1] = (byte)(color.g * 255f);
                colors[index + 2] = (byte)(color.b * 255f);
                colors[index + 3] = (byte)(color.a * 255f);
                index += 4;
            }
        }

        protected override void GetData(Google.FlatBuffers.FlatBufferBuilder fbb)
        {
            FBOutput.AlbedoColors.FinishAlbedoColorsBuffer(fbb, FBOutput.AlbedoColors.CreateAlbedoColors(fbb, 
                FBOutput.AlbedoColors.CreateIdsVectorBlock(fbb, objectIDs),
                FBOutput.AlbedoColors.CreateColorsVectorBlock(fbb, colors)));
        }
    }
}
