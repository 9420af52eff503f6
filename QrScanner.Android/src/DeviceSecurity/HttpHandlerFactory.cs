/*
 * Supplies the HTTP message handler for the Activation layer. Each call to GetMessageHandler
 * builds a new Android-native client handler that decompresses gzip and deflate responses
 * automatically.
 */
namespace DeviceSecurity {
    using Activation;
    using System.Net.Http;
    using Xamarin.Android.Net;
    
    
    internal sealed class HttpHandlerFactory: IHttpHandlerProvider {
        
        public HttpMessageHandler GetMessageHandler() {
            return new DecompressingClientHandler();
        }
        
        private sealed class DecompressingClientHandler: AndroidClientHandler {
            
            public DecompressingClientHandler() {
                this.AutomaticDecompression = (System.Net.DecompressionMethods.GZip | System.Net.DecompressionMethods.Deflate);
            }
        }
    }
}
