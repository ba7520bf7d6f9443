/*
 * Relays which keys were pressed, held and released, as three string lists in a Keyboard
 * FlatBuffer. Subscribe turns KeyboardManager listening on and Unsubscribe turns it off; GetData
 * reads the current three sets from KeyboardManager.
 */
using FlatBuffers;
using RALSADEX;

namespace RALSADEXInput
{
    public class SendKeyboard : SendSingleDataCommand<SendKeyboard>
    {
        protected override void Subscribe()
        {
            base.Subscribe();
            Singleton<KeyboardManager>.Instance.Listen(true);
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            Singleton<KeyboardManager>.Instance.Listen(false);
        }

        protected override void GetData(FlatBufferBuilder fbb)
        {
            Singleton<KeyboardManager>.Instance.GetData(out string[] pressed, out string[] held, out string[] released);
            // Every string is written into the builder before the vectors and the table that point
            // to them, because FlatBuffers objects cannot be built while another is still open.
            var pressedStrings = new StringOffset[pressed.Length];
            for (int i = 0; i < pressed.Length; i++)
            {
                pressedStrings[i] = fbb.CreateString(pressed[i]);
            }

            var heldStrings = new StringOffset[held.Length];
            for (int i = 0; i < held.Length; i++)
            {
                heldStrings[i] = fbb.CreateString(held[i]);
            }

            var releasedStrings = new StringOffset[released.Length];
            for (int i = 0; i < released.Length; i++)
            {
                releasedStrings[i] = fbb.CreateString(released[i]);
            }

            FBOutput.Keyboard.FinishKeyboardBuffer(fbb, FBOutput.Keyboard.CreateKeyboard(fbb,
                FBOutput.Keyboard.CreatePressedVector(fbb, pressedStrings),
                FBOutput.Keyboard.CreateHeldVector(fbb, heldStrings),
                FBOutput.Keyboard.CreateReleasedVector(fbb, releasedStrings)));
        }
    }
}
