/*
 * Sets the static request timeout and retry count on Req, converting the timeout from
 * milliseconds.
 */
using System;

namespace RALSADEXInput
{
    public class SetSocketTimeout : Command
    {
        public int timeout = 1000;
        public int max_retries = 100;

        public override void Do()
        {
            Req.Timeout = TimeSpan.FromMilliseconds(timeout);
            Req.MaxRetries = max_retries;
            isDone = true;
        }
    }
}
