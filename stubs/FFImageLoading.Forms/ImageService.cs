// Stand-in for FFImageLoading's ImageService: loading a file for upload. Re-encoding is the
// renderer's part, so the stream holds the file's bytes as they are.
using System.IO;
using System.Threading.Tasks;
using FFImageLoading.Work;

namespace FFImageLoading
{
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();

        public TaskParameter LoadFile(string filepath)
        {
            return new TaskParameter(filepath);
        }
    }
}

namespace FFImageLoading.Work
{
    public class TaskParameter
    {
        private readonly string path;

        public TaskParameter(string path)
        {
            this.path = path;
        }

        public TaskParameter DownSample(int width = 0, int height = 0)
        {
            return this;
        }

        public Task<Stream> AsJPGStreamAsync(int quality = 90)
        {
            return Task.FromResult<Stream>(new MemoryStream(File.ReadAllBytes(path)));
        }
    }
}
