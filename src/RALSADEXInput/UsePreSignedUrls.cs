namespace RALSADEXInput
{
    /// <summary>
    /// If true, asset bundles at private S3 URLs are downloaded through pre-signed URLs.
    /// </summary>
    public class UsePreSignedUrls : GlobalBooleanCommand<UsePreSignedUrls>
    {
    }
}
