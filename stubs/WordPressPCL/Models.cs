// Stand-in for the WordPressPCL package's models: the fields of the WordPress REST replies that the
// app reads.
using System.Text.Json.Serialization;

namespace WordPressPCL.Models
{
    public class Tag
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class Category
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class RenderedText
    {
        public string Rendered { get; set; }
    }

    public class Post
    {
        public int Id { get; set; }
        public DateTime Date { get; set; }
        public bool Sticky { get; set; }
        public RenderedText Title { get; set; }
        public RenderedText Excerpt { get; set; }
        public RenderedText Content { get; set; }
        public List<int> Categories { get; set; }
        public List<int> Tags { get; set; }

        [JsonPropertyName("_embedded")]
        public Embedded Embedded { get; set; }
    }

    public class Embedded
    {
        public List<Author> Author { get; set; }

        [JsonPropertyName("wp:featuredmedia")]
        public List<Media> WpFeaturedmedia { get; set; }
    }

    public class Author
    {
        public string Name { get; set; }
    }

    public class Media
    {
        [JsonPropertyName("source_url")]
        public string SourceUrl { get; set; }
    }
}
