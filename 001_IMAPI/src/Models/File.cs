/*
 * Uploaded file metadata tied to one Message through MessageId: its size as an int, its display
 * name, URL, file type string and creation time.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace IM_API.Models;

public partial class File
{
    public int Id { get; set; }

    public int Size { get; set; }

    public string Name { get; set; } = null!;

    public int MessageId { get; set; }

    public string Url { get; set; } = null!;

    public string FileType { get; set; } = null!;

    [Column(TypeName = "datetime")]
    public DateTimeOffset Created { get; set; }

    public virtual Message Message { get; set; } = null!;
}
