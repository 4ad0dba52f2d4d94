/*
 * Device row for a user with its last login time. Dtype is kept as a signed byte, and DtypeEnum
 * casts it to and from DeviceDtype.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace IM_API.Models;

public partial class Device
{
    public int Id { get; set; }

    public int UserId { get; set; }

    public sbyte Dtype { get; set; }

    [Column(TypeName = "datetime")]
    public DateTimeOffset LastLogin { get; set; }

    public virtual User User { get; set; } = null!;


    #region 枚举
    public DeviceDtype DtypeEnum
    {
        get => (DeviceDtype)Dtype;
        set => Dtype = (sbyte)value;
    }
    #endregion
}
