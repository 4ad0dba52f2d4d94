/*
 * Entity Framework Core context for the MySQL database: one DbSet per table, and in
 * OnModelCreating the table names, renamed columns, relationships and indexes that bind the C#
 * models to the schema. Most entities get an explicit table name, and a few properties map to
 * columns whose name or casing differs from the property. After the explicit configuration, a
 * closing loop walks every entity type to ignore enum helper properties and rename integer Id keys
 * to ID. Program registers this context with the Pomelo MySQL provider and creates the tables from
 * this model at startup.
 */
using IM_API.Models.Upload;
using Microsoft.EntityFrameworkCore;

namespace IM_API.Models;

/// <summary>
/// 数据库上下文：表名与列名同 Migrations 中最新的模型快照
/// </summary>
public partial class ImContext : DbContext
{
    /// <summary>
    /// Provider and connection settings arrive through the options supplied by dependency
    /// injection.
    /// </summary>
    public ImContext(DbContextOptions<ImContext> options) : base(options)
    {
    }

    /// <summary>
    /// Each DbSet adds its entity type to the model, so the closing loop in OnModelCreating also
    /// reaches every type listed here.
    /// </summary>
    public virtual DbSet<Admin> Admins { get; set; }
    public virtual DbSet<Conversation> Conversations { get; set; }
    public virtual DbSet<Device> Devices { get; set; }
    public virtual DbSet<File> Files { get; set; }
    public virtual DbSet<Friend> Friends { get; set; }
    public virtual DbSet<FriendRequest> FriendRequests { get; set; }
    public virtual DbSet<Group> Groups { get; set; }
    public virtual DbSet<GroupInvite> GroupInvites { get; set; }
    public virtual DbSet<GroupMember> GroupMembers { get; set; }
    public virtual DbSet<GroupRequest> GroupRequests { get; set; }
    public virtual DbSet<LoginLog> LoginLogs { get; set; }
    public virtual DbSet<Message> Messages { get; set; }
    public virtual DbSet<Notification> Notifications { get; set; }
    public virtual DbSet<Permission> Permissions { get; set; }
    public virtual DbSet<Permissionarole> Permissionaroles { get; set; }
    public virtual DbSet<Role> Roles { get; set; }
    public virtual DbSet<UploadTask> UploadTasks { get; set; }
    public virtual DbSet<User> Users { get; set; }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // Pomelo extensions that give tables created from this model the utf8mb4 character set,
        // which stores four-byte characters such as emoji.
        modelBuilder.HasCharSet("utf8mb4").UseCollation("utf8mb4_general_ci");

        modelBuilder.Entity<Admin>().ToTable("admins");
        modelBuilder.Entity<Conversation>(e =>
        {
            e.ToTable("conversations");
            // The property is read as a sequence id but the column keeps the name
            // lastReadMessageId; both sides have to stay in step.
            e.Property(x => x.LastReadSequenceId).HasColumnName("lastReadMessageId");
        });
        modelBuilder.Entity<Device>(e =>
        {
            e.ToTable("devices");
            e.Property(x => x.Dtype).HasColumnName("DType");
        });
        modelBuilder.Entity<File>(e =>
        {
            e.ToTable("files");
            e.Property(x => x.Url).HasColumnName("URL");
        });
        modelBuilder.Entity<Friend>(e =>
        {
            e.ToTable("friends");
            // Friend has two foreign keys to User, so each navigation is paired with its inverse
            // collection explicitly; otherwise EF cannot tell which key belongs to which
            // collection.
            e.HasOne(x => x.FriendNavigation).WithMany(u => u.FriendFriendNavigations).HasForeignKey(x => x.FriendId);
            e.HasOne(x => x.User).WithMany(u => u.FriendUsers).HasForeignKey(x => x.UserId);
        });
        modelBuilder.Entity<FriendRequest>(e =>
        {
            e.ToTable("friend_request");
            // Same pairing for friend requests: the requester and the responder each get their own
            // collection on User.
            e.HasOne(x => x.RequestUserNavigation).WithMany(u => u.FriendRequestRequestUserNavigations).HasForeignKey(x => x.RequestUser);
            e.HasOne(x => x.ResponseUserNavigation).WithMany(u => u.FriendRequestResponseUserNavigations).HasForeignKey(x => x.ResponseUser);
        });
        modelBuilder.Entity<Group>(e =>
        {
            e.ToTable("groups");
            e.HasOne(x => x.GroupMasterNavigation).WithMany(u => u.Groups).HasForeignKey(x => x.GroupMaster);
            // datetime(6) keeps microsecond precision for the group's last update time.
            e.Property(x => x.LastUpdateTime).HasColumnType("datetime(6)");
        });
        modelBuilder.Entity<GroupInvite>(e =>
        {
            e.ToTable("group_invite");
            // WithMany() without an argument gives Group and User no inverse collection of
            // invites.
            e.HasOne(x => x.Group).WithMany().HasForeignKey(x => x.GroupId);
            e.HasOne(x => x.InviteUserNavigation).WithMany().HasForeignKey(x => x.InviteUser);
            e.HasOne(x => x.InvitedUserNavigation).WithMany().HasForeignKey(x => x.InvitedUser);
        });
        modelBuilder.Entity<GroupMember>().ToTable("group_member");
        modelBuilder.Entity<GroupRequest>().ToTable("group_request");
        modelBuilder.Entity<LoginLog>(e =>
        {
            e.ToTable("login_log");
            e.Property(x => x.Dtype).HasColumnName("DType");
        });
        modelBuilder.Entity<Message>(e =>
        {
            e.ToTable("messages");
            e.HasOne(x => x.SenderNavigation).WithMany(u => u.Messages).HasForeignKey(x => x.Sender);
            e.Property(x => x.StreamKey).HasMaxLength(255);
            // A sequence id is unique only within its stream: streams group:1 and group:2 can both
            // hold sequence 5, but one stream cannot hold it twice.
            e.HasIndex(x => new { x.SequenceId, x.StreamKey }).IsUnique();
        });
        modelBuilder.Entity<Notification>(e =>
        {
            e.ToTable("notifications");
            e.Property(x => x.Ntype).HasColumnName("NType");
        });
        modelBuilder.Entity<Permission>(e =>
        {
            e.ToTable("permissions");
            e.Property(x => x.Ptype).HasColumnName("PType");
        });
        modelBuilder.Entity<Permissionarole>(e =>
        {
            e.ToTable("permissionarole");
            // Permissionarole ids are supplied by code; the database does not generate them.
            e.Property(x => x.Id).ValueGeneratedNever();
        });
        modelBuilder.Entity<Role>().ToTable("roles");
        modelBuilder.Entity<UploadTask>(e =>
        {
            e.ToTable("upload_tasks");
            e.Property(x => x.CreatedAt).HasColumnType("datetime(6)");
        });
        modelBuilder.Entity<User>(e =>
        {
            e.ToTable("users");
            e.Property(x => x.Username).HasMaxLength(50);
            // Usernames are unique at database level and at most 50 characters;
            // AuthService.RegisterAsync checks for an existing name before this index is reached.
            e.HasIndex(x => x.Username).IsUnique();
            // When an inserted User has Status at its CLR default, EF leaves the column out and
            // the database default '1' applies.
            e.Property(x => x.Status).HasDefaultValueSql("'1'");
        });

        // The entity types are copied with ToList before the loop, because calling
        // modelBuilder.Entity inside it changes the model being walked.
        foreach (var entity in modelBuilder.Model.GetEntityTypes().ToList())
        {
            // Every property whose name ends in Enum is ignored by name, including any added
            // later. Only an int Id is renamed to ID, so UploadTask's Guid Id keeps its name.
            var builder = modelBuilder.Entity(entity.ClrType);
            // 枚举包装属性只做类型转换，不是列
            foreach (var p in entity.ClrType.GetProperties().Where(p => p.Name.EndsWith("Enum")))
                builder.Ignore(p.Name);
            // int 主键列名为 ID
            if (entity.FindProperty("Id")?.ClrType == typeof(int))
                builder.Property("Id").HasColumnName("ID");
        }
    }
}
