/*
 * Changes the delete rule of the foreign key from conversations.lastReadMessageId to messages.ID,
 * so that deleting a message clears that column in every conversation pointing at it instead of
 * being refused. It also records the full entity model as it stands after that change. Up drops
 * the constraint and re-creates it under the same name with ON DELETE SET NULL. Down drops it
 * again and re-creates it with no explicit delete action. BuildTargetModel rebuilds every table,
 * column, index and relationship of ImContext as string-named entities, giving Entity Framework
 * Core the model state this migration leaves behind. No data rows are read or written; only the
 * constraint definition changes.
 */
using System;
using IM_API.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace IM_API.Migrations
{
    /// <summary>
    /// The DbContext attribute binds this migration to ImContext, so tooling applies it only
    /// against that context. The Migration attribute's id is the value written to the migrations
    /// history table, and migrations are ordered by comparing these ids as strings. Changing the id
    /// makes a database that already ran this migration treat it as pending.
    /// </summary>
    [DbContext(typeof(ImContext))]
    [Migration("20260204151306_update-conversation-lastreadmessageid")]
    public class updateconversationlastreadmessageid : Migration
    {
        /// <summary>
        /// Up replaces the constraint rather than altering it, because MySQL cannot change a
        /// foreign key's ON DELETE rule in place. The drop must come first: adding a constraint
        /// named conversations_ibfk_2 while the old one exists fails on the duplicate name.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping by name only removes the constraint. The lastMessageId index on the column
            // stays, so the re-added key reuses it instead of MySQL building a new one.
            migrationBuilder.DropForeignKey(
                name: "conversations_ibfk_2",
                table: "conversations");

            // Example: deleting the messages row with ID 42 sets lastReadMessageId to NULL in
            // every conversations row holding 42, and the delete succeeds. This works only because
            // lastReadMessageId is nullable (int? in the target model below). On a NOT NULL column
            // MySQL rejects a SET NULL rule.
            migrationBuilder.AddForeignKey(
                name: "conversations_ibfk_2",
                table: "conversations",
                column: "lastReadMessageId",
                principalTable: "messages",
                principalColumn: "ID",
                onDelete: ReferentialAction.SetNull);
        }

        /// <summary>
        /// Down undoes Up by putting back the constraint on the same column, table and principal,
        /// differing only in the delete rule. It assumes Up ran, since it drops
        /// conversations_ibfk_2 by name first.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The same drop-then-add order as Up is needed here, because the SET NULL constraint
            // created by Up still holds the name conversations_ibfk_2.
            migrationBuilder.DropForeignKey(
                name: "conversations_ibfk_2",
                table: "conversations");

            // With onDelete omitted, AddForeignKey uses its default ReferentialAction.NoAction. In
            // InnoDB, NO ACTION is checked at once like RESTRICT. After Down, deleting a message
            // that is still some conversation's lastReadMessageId fails with a foreign key error
            // until that column is cleared or repointed.
            migrationBuilder.AddForeignKey(
                name: "conversations_ibfk_2",
                table: "conversations",
                column: "lastReadMessageId",
                principalTable: "messages",
                principalColumn: "ID");
        }

        /// <summary>
        /// Describes the whole model after Up: entities are named by string and their properties by
        /// type and name, not bound to the CLR classes. Later edits to the classes in IM_API.Models
        /// therefore do not change what this method builds. Each entity gets three passes in order:
        /// columns, keys and indexes first; then foreign keys; then inverse navigations.
        /// Relationships can only name entities already declared.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder
                .UseCollation("latin1_swedish_ci")
                .HasAnnotation("ProductVersion", "8.0.21")
                .HasAnnotation("Relational:MaxIdentifierLength", 64);

            modelBuilder.HasCharSet("latin1");

            // Sets the MySQL provider's model-wide value generation so that integer keys marked
            // ValueGeneratedOnAdd become AUTO_INCREMENT columns.
            modelBuilder.AutoIncrementColumns();

            // Admin accounts are kept apart from users. RoleId is a required reference into roles
            // through admins_ibfk_1, declared in the relationship pass further down.
            modelBuilder.Entity("IM_API.Models.Admin", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int(11)")
                        .HasColumnName("ID");

                    // AUTO_INCREMENT on ID means inserts leave the key unset; MySQL assigns the
                    // next number and EF reads it back into Id after SaveChanges. Every entity in
                    // this model gets this call except Permissionarole.
                    MySqlPropertyBuilderExtensions.UseMySqlIdentityColumn(b.Property<int>("Id"));

                    b.Property<DateTime>("Created")
                        .HasColumnType("datetime")
                        .HasComment("创建时间\t");

                    b.Property<string>("Password")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .HasComment("密码");

                    b.Property<int>("RoleId")
                        .HasColumnType("int(11)")
                        .HasComment("角色");

                    // State is a signed tinyint mapped to sbyte. The column comment lists the
                    // codes in use, but the schema itself accepts any value from -128 to 127.
                    b.Property<sbyte>("State")
                        .HasColumnType("tinyint(4)")
                        .HasComment("状态（0:正常，2：封禁）\t");

                    b.Property<DateTime>("Updated")
                        .HasColumnType("datetime")
                        .HasComment("更新时间\t");

                    // Unlike users.Username further down, admins.Username has no unique index
                    // here, so the schema alone permits two admins with the same name.
                    b.Property<string>("Username")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .HasComment("用户名");

                    b.HasKey("Id")
                        .HasName("PRIMARY");

                    // Backs the admins_ibfk_1 foreign key, letting MySQL find admins by role when
                    // a roles row is deleted or updated.
                    b.HasIndex(new[] { "RoleId" }, "RoleId");

                    b.ToTable("admins", (string)null);

                    b.HasCharSet("utf8mb4");
                    b.UseCollation("utf8mb4_general_ci");
                });

            // One row per user per chat. UserId is the owner; TargetId and ChatType identify the
            // other side. Per its column comment, TargetId holds a group id for group chats and a
            // user id for one-to-one chats. No foreign key is declared on TargetId, so the
            // database does not check it. LastMessage, LastMessageTime and UnreadCount are stored
            // values, not computed by the database.
            modelBuilder.Entity("IM_API.Models.Conversation", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int(11)")
                        .HasColumnName("ID");

                    MySqlPropertyBuilderExtensions.UseMySqlIdentityColumn(b.Property<int>("Id"));

                    // ChatType is int here but sbyte (tinyint) on messages. Copying from a message
                    // into a conversation widens implicitly; copying the other way needs an
                    // explicit cast.
                    b.Property<int>("ChatType")
                        .HasColumnType("int(11)");

                    b.Property<string>("LastMessage")
                        .IsRequired()
                        .HasMaxLength(255)
                        .HasColumnType("varchar(255)")
                        .HasComment("最后一条最新消息");

                    b.Property<DateTime>("LastMessageTime")
                        .HasColumnType("datetime")
                        .HasComment("最后一条消息发送时间");

                    // The only nullable int in this entity, and the column the migration's
                    // constraint targets. NULL means the conversation has no last read message,
                    // either never set or cleared by the SET NULL rule when that message was
                    // deleted.
                    b.Property<int?>("LastReadMessageId")
                        .HasColumnType("int(11)")
                        .HasColumnName("lastReadMessageId")
                        .HasComment("最后一条未读消息ID\t");

                    // Required and capped at 255 characters like messages.StreamKey, so every
                    // conversation insert must supply a value that fits.
                    b.Property<string>("StreamKey")
                        .IsRequired()
                        .HasMaxLength(255)
                        .HasColumnType("varchar(255)")
                        .HasComment("消息推送唯一标识符");

                    b.Property<int>("TargetId")
                        .HasColumnType("int(11)")
                        .HasComment("对方ID（群聊为群聊ID，单聊为单聊ID）\t");

                    b.Property<int>("UnreadCount")
                        .HasColumnType("int(11)")
                        .HasComment("未读消息数\t");

                    b.Property<int>("UserId")
                        .HasColumnType("int(11)")
                        .HasComment("用户");

                    b.HasKey("Id")
                        .HasName("PRIMARY");

                    // Backs conversations_ibfk_1 on UserId, which also serves queries listing a
                    // user's conversations.
                    b.HasIndex(new[] { "UserId" }, "Userid");

                    // The index named lastMessageId covers LastReadMessageId and backs
                    // conversations_ibfk_2. When a message is deleted, MySQL uses it to find the
                    // rows the SET NULL rule must update.
                    b.HasIndex(new[] { "LastReadMessageId" }, "lastMessageId");

                    b.ToTable("conversations", (string)null);

                    b.HasCharSet("utf8mb4");
                    b.UseCollation("utf8mb4_general_ci");
                });

            // Each device row belongs to one user through the required devices_ibfk_1. Dtype maps
            // to column DType and holds the small integer device-type codes listed in its comment.
            modelBuilder.Entity("IM_API.Models.Device", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int(11)")
                        .HasColumnName("ID");

                    MySqlPropertyBuilderExtensions.UseMySqlIdentityColumn(b.Property<int>("Id"));

                    b.Property<sbyte>("Dtype")
                        .HasColumnType("tinyint(4)")
                        .HasColumnName("DType")
                        .HasComment("设备类型（\r\n0:Android,1:Ios,2:PC,3：Pad,4:未知）");

                    b.Property<DateTime>("LastLogin")
                        .HasColumnType("datetime")
                        .HasComment("最后一次登录\t");

                    b.Property<int>("UserId")
                        .HasColumnType("int(11)")
                        .HasComment("设备所属用户\t");

                    b.HasKey("Id")
                        .HasName("PRIMARY");

                    // The model-level index name Userid is also used on conversations, so this
                    // table's index is named Userid1 in the database. Raw SQL such as index hints
                    // or drops must use Userid1.
                    b.HasIndex(new[] { "UserId" }, "Userid")
                        .HasDatabaseName("Userid1");

                    b.ToTable("devices", (string)null);

                    b.HasCharSet("utf8mb4");
                    b.UseCollation("utf8mb4_general_ci");
                });

            // Each file row is tied to exactly one message through the required MessageId
            // (files_ibfk_1). While the file row exists, that message cannot be removed unless the
            // relationship's delete handling allows it.
            modelBuilder.Entity("IM_API.Models.File", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int(11)")
                        .HasColumnName("ID");

                    MySqlPropertyBuilderExtensions.UseMySqlIdentityColumn(b.Property<int>("Id"));

                    b.Property<DateTime>("Created")
                        .HasColumnType("datetime")
                        .HasComment("创建时间\t");

                    b.Property<string>("FileType")
                        .IsRequired()
                        .HasMaxLength(10)
                        .HasColumnType("varchar(10)")
                        .HasComment("文件类型\t");

                    b.Property<int>("MessageId")
                        .HasColumnType("int(11)")
                        .HasComment("关联消息ID\t");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .HasComment("文件名\t");

                    // Size is an int(11) whose column comment gives the unit as kilobytes, so the
                    // largest storable value is 2147483647 of that unit.
                    b.Property<int>("Size")
                        .HasColumnType("int(11)")
                        .HasComment("文件大小（单位：KB）\t");

                    // Url is limited to varchar(100). Under MySQL strict mode a longer value makes
                    // the insert fail; in non-strict mode it is truncated.
                    b.Property<string>("Url")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("varchar(100)")
                        .HasColumnName("URL")
                        .HasComment("文件储存URL\t");

                    b.HasKey("Id")
                        .HasName("PRIMARY");

                    // The index name Messageld is used as spelled. It covers MessageId and backs
                    // files_ibfk_1.
                    b.HasIndex(new[] { "MessageId" }, "Messageld");

                    b.ToTable("files", (string)null);

                    b.HasCharSet("utf8mb4");
                    b.UseCollation("utf8mb4_general_ci");
                });

            // Links two users: UserId and FriendId both reference users through required keys,
            // with constraints named 用户id and 用户2id. Status holds the relationship codes listed in
            // its comment. RemarkName is required and Avatar is optional.
            modelBuilder.Entity("IM_API.Models.Friend", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int(11)")
                        .HasColumnName("ID");

                    MySqlPropertyBuilderExtensions.UseMySqlIdentityColumn(b.Property<int>("Id"));

                    b.Property<string>("Avatar")
                        .HasMaxLength(255)
                        .HasColumnType("varchar(255)")
                        .HasComment("好友头像");

                    b.Property<DateTime>("Created")
                        .HasColumnType("datetime")
                        .HasComment("好友关系创建时间");

                    b.Property<int>("FriendId")
                        .HasColumnType("int(11)")
                        .HasComment("用户2ID");

                    b.Property<string>("RemarkName")
                        .IsRequired()
                        .HasMaxLength(20)
                        .HasColumnType("varchar(20)")
                        .HasComment("好友备注名");

                    b.Property<sbyte>("Status")
                        .HasColumnType("tinyint(4)")
                        .HasComment("当前好友关系状态\r\n（0：待通过,1：已添加,2：已拒绝,3：已拉黑）");

                    b.Property<int>("UserId")
                        .HasColumnType("int(11)")
                        .HasComment("用户ID");

                    b.HasKey("Id")
                        .HasName("PRIMARY");

                    // A separate, non-unique index named ID on the Id column, alongside the
                    // PRIMARY key on the same column.
                    b.HasIndex(new[] { "Id" }, "ID");

                    // Composite index Userld on (UserId, FriendId). Because UserId is its leading
                    // column, it also serves lookups by UserId alone and backs the 用户id key. It is
                    // not unique, so the schema allows the same user pair to appear more than
                    // once.
                    b.HasIndex(new[] { "UserId", "FriendId" }, "Userld");

                    // Covers FriendId for the 用户2id foreign key. The index and the constraint
                    // share that name.
                    b.HasIndex(new[] { "FriendId" }, "用户2id");

                    b.ToTable("friends", (string)null);

                    b.HasCharSet("utf8mb4");
                    b.UseCollation("utf8mb4_general_ci");
                });

            // A pending or decided friend request from RequestUser to ResponseUser, both required
            // references into users. Description is nullable text (no IsRequired), while
            // RemarkName is required and at most 20 characters.
            modelBuilder.Entity("IM_API.Models.FriendRequest", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int(11)")
                        .HasColumnName("ID");

                    MySqlPropertyBuilderExtensions.UseMySqlIdentityColumn(b.Property<int>("Id"));

                    b.Property<DateTime>("Created")
                        .HasColumnType("datetime")
                        .HasComment("申请时间\t");

                    b.Property<string>("Description")
                        .HasColumnType("text")
                        .HasComment("申请附言\t");

                    b.Property<string>("RemarkName")
                        .IsRequired()
                        .HasMaxLength(20)
                        .HasColumnType("varchar(20)")
                        .HasComment("备注");

                    b.Property<int>("RequestUser")
                        .HasColumnType("int(11)")
                        .HasComment("申请人\t");

                    b.Property<int>("ResponseUser")
                        .HasColumnType("int(11)")
                        .HasComment("被申请人\t");

                    b.Property<sbyte>("State")
                        .HasColumnType("tinyint(4)")
                        .HasComment("申请状态（0：待通过,1:拒绝,2:同意,3：拉黑）\t");

                    b.HasKey("Id")
                        .HasName("PRIMARY");

                    b.HasIndex(new[] { "RequestUser" }, "RequestUser");

                    b.HasIndex(new[] { "ResponseUser" }, "ResponseUser");

                    b.ToTable("friend_request", (string)null);

                    b.HasCharSet("utf8mb4");
                    b.UseCollation("utf8mb4_general_ci");
                });

            // GroupMaster references the owning user through groups_ibfk_1. Auhority, Status and
            // AllMembersBanned are sbyte codes whose meanings are given in their column comments.
            // Avatar is required here, unlike the nullable users.Avatar.
            modelBuilder.Entity("IM_API.Models.Group", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int(11)")
                        .HasColumnName("ID");

                    MySqlPropertyBuilderExtensions.UseMySqlIdentityColumn(b.Property<int>("Id"));

                    b.Property<sbyte>("AllMembersBanned")
                        .HasColumnType("tinyint(4)")
                        .HasComment("全员禁言（0允许发言，2全员禁言）");

                    b.Property<string>("Announcement")
                        .HasColumnType("text")
                        .HasComment("群公告");

                    b.Property<sbyte>("Auhority")
                        .HasColumnType("tinyint(4)")
                        .HasComment("群权限\r\n（0：需管理员同意,1：任意人可加群,2：不允许任何人加入）");

                    b.Property<string>("Avatar")
                        .IsRequired()
                        .HasMaxLength(255)
                        .HasColumnType("varchar(255)")
                        .HasComment("群头像");

                    b.Property<DateTime>("Created")
                        .HasColumnType("datetime")
                        .HasComment("群聊创建时间");

                    b.Property<int>("GroupMaster")
                        .HasColumnType("int(11)")
                        .HasComment("群主");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(20)
                        .HasColumnType("varchar(20)")
                        .HasComment("群聊名称");

                    b.Property<sbyte>("Status")
                        .HasColumnType("tinyint(4)")
                        .HasComment("群聊状态\r\n(1：正常,2：封禁)");

                    b.HasKey("Id")
                        .HasName("PRIMARY");

                    b.HasIndex(new[] { "GroupMaster" }, "GroupMaster");

                    // The model-level name ID is already used on friends, so the database index is
                    // ID1.
                    b.HasIndex(new[] { "Id" }, "ID")
                        .HasDatabaseName("ID1");

                    b.ToTable("groups", (string)null);

                    b.HasCharSet("utf8mb4");
                    b.UseCollation("utf8mb4_general_ci");
                });

            // Every column except Id and GroupId is nullable, including Created and State.
            // Accordingly, the InviteUser and InvitedUser relationships below are optional, and an
            // invite row can exist with either user unset.
            modelBuilder.Entity("IM_API.Models.GroupInvite", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int(11)")
                        .HasColumnName("ID");

                    MySqlPropertyBuilderExtensions.UseMySqlIdentityColumn(b.Property<int>("Id"));

                    b.Property<DateTime?>("Created")
                        .HasColumnType("datetime")
                        .HasComment("创建时间");

                    b.Property<int>("GroupId")
                        .HasColumnType("int(11)")
                        .HasComment("群聊编号");

                    b.Property<int?>("InviteUser")
                        .HasColumnType("int(11)")
                        .HasComment("邀请用户");

                    b.Property<int?>("InvitedUser")
                        .HasColumnType("int(11)")
                        .HasComment("被邀请用户");

                    b.Property<sbyte?>("State")
                        .HasColumnType("tinyint(4)")
                        .HasComment("当前状态(0:待被邀请人同意\r\n1:被邀请人已同意)");

                    b.HasKey("Id")
                        .HasName("PRIMARY");

                    b.HasIndex(new[] { "GroupId" }, "GroupId");

                    b.HasIndex(new[] { "InviteUser" }, "InviteUser");

                    b.HasIndex(new[] { "InvitedUser" }, "InvitedUser");

                    b.ToTable("group_invite", (string)null);

                    b.HasCharSet("utf8mb4");
                    b.UseCollation("utf8mb4_general_ci");
                });

            // Membership of a user in a group. Both GroupId and UserId are required keys
            // (group_member_ibfk_2 and group_member_ibfk_1). Role holds the member-role codes from
            // its comment.
            modelBuilder.Entity("IM_API.Models.GroupMember", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int(11)")
                        .HasColumnName("ID");

                    MySqlPropertyBuilderExtensions.UseMySqlIdentityColumn(b.Property<int>("Id"));

                    // ValueGeneratedOnAdd combined with a store default means that a new
                    // GroupMember saved with Created left at default(DateTime) has the column
                    // omitted from the INSERT, and MySQL stores the default from
                    // HasDefaultValueSql. Any other value is sent as given.
                    b.Property<DateTime>("Created")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("datetime")
                        .HasDefaultValueSql("'1970-01-01 00:00:00'")
                        .HasComment("加入群聊时间");

                    b.Property<int>("GroupId")
                        .HasColumnType("int(11)")
                        .HasComment("群聊编号");

                    b.Property<sbyte>("Role")
                        .HasColumnType("tinyint(4)")
                        .HasComment("成员角色（0:普通成员,1:管理员,2:群主）");

                    b.Property<int>("UserId")
                        .HasColumnType("int(11)")
                        .HasComment("用户编号");

                    b.HasKey("Id")
                        .HasName("PRIMARY");

                    b.HasIndex(new[] { "GroupId" }, "Groupld");

                    // Database names ID2 and, below, Userld1 keep these index names distinct from
                    // the same logical names used on other tables.
                    b.HasIndex(new[] { "Id" }, "ID")
                        .HasDatabaseName("ID2");

                    b.HasIndex(new[] { "UserId" }, "Userld")
                        .HasDatabaseName("Userld1");

                    b.ToTable("group_member", (string)null);

                    b.HasCharSet("utf8mb4");
                    b.UseCollation("utf8mb4_general_ci");
                });

            // A user's request to join a group. GroupId and UserId are both required. Description
            // is required text, so an insert without it fails, and State carries the request codes
            // listed in its comment.
            modelBuilder.Entity("IM_API.Models.GroupRequest", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int(11)")
                        .HasColumnName("ID");

                    MySqlPropertyBuilderExtensions.UseMySqlIdentityColumn(b.Property<int>("Id"));

                    b.Property<DateTime>("Created")
                        .HasColumnType("datetime")
                        .HasComment("创建时间");

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasColumnType("text")
                        .HasComment("入群附言");

                    b.Property<int>("GroupId")
                        .HasColumnType("int(11)")
                        .HasComment("群聊编号\r\n");

                    b.Property<sbyte>("State")
                        .HasColumnType("tinyint(4)")
                        .HasComment("申请状态（0:待管理员同意,1:已拒绝,2：已同意）");

                    b.Property<int>("UserId")
                        .HasColumnType("int(11)")
                        .HasComment("申请人\t");

                    b.HasKey("Id")
                        .HasName("PRIMARY");

                    // Renamed GroupId1 in the database because group_invite already has an index
                    // named GroupId.
                    b.HasIndex(new[] { "GroupId" }, "GroupId")
                        .HasDatabaseName("GroupId1");

                    b.ToTable("group_request", (string)null);

                    b.HasCharSet("utf8mb4");
                    b.UseCollation("utf8mb4_general_ci");
                });

            // One row per login attempt by a user. Dtype uses the same codes as devices.DType
            // according to its comment, and State records the outcome code.
            modelBuilder.Entity("IM_API.Models.LoginLog", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int(11)")
                        .HasColumnName("ID");

                    MySqlPropertyBuilderExtensions.UseMySqlIdentityColumn(b.Property<int>("Id"));

                    b.Property<sbyte>("Dtype")
                        .HasColumnType("tinyint(4)")
                        .HasColumnName("DType")
                        .HasComment("设备类型（通Devices/DType）\t");

                    b.Property<DateTime>("Logined")
                        .HasColumnType("datetime")
                        .HasComment("登录时间\t");

                    b.Property<sbyte>("State")
                        .HasColumnType("tinyint(4)")
                        .HasComment("登录状态(0:登陆成功,1:未验证,2:已被拒绝)\t");

                    b.Property<int>("UserId")
                        .HasColumnType("int(11)")
                        .HasComment("登录用户\t");

                    b.HasKey("Id")
                        .HasName("PRIMARY");

                    b.HasIndex(new[] { "UserId" }, "Userld")
                        .HasDatabaseName("Userld2");

                    b.ToTable("login_log", (string)null);

                    b.HasCharSet("utf8mb4");
                    b.UseCollation("utf8mb4_general_ci");
                });

            // Sender is the only foreign key on messages (messages_ibfk_1). Recipient holds a user
            // id for private chats and a group id for group chats per its comment, and the
            // database does not check it. Messages act as the principal for
            // conversations.lastReadMessageId and files.MessageId.
            modelBuilder.Entity("IM_API.Models.Message", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int(11)")
                        .HasColumnName("ID");

                    MySqlPropertyBuilderExtensions.UseMySqlIdentityColumn(b.Property<int>("Id"));

                    b.Property<sbyte>("ChatType")
                        .HasColumnType("tinyint(4)")
                        .HasComment("聊天类型\r\n（0：私聊,1：群聊）");

                    b.Property<string>("Content")
                        .IsRequired()
                        .HasColumnType("text")
                        .HasComment("消息内容\t");

                    b.Property<DateTime>("Created")
                        .HasColumnType("datetime")
                        .HasComment("发送时间\t");

                    b.Property<sbyte>("MsgType")
                        .HasColumnType("tinyint(4)")
                        .HasComment("消息类型\r\n(0:文本,1：图片,2：语音,3：视频,4：文件，5：语音聊天,6：视频聊天)");

                    b.Property<int>("Recipient")
                        .HasColumnType("int(11)")
                        .HasComment("接收者（私聊为用户ID，群聊为群聊ID）\t");

                    b.Property<int>("Sender")
                        .HasColumnType("int(11)")
                        .HasComment("发送者\t");

                    // SequenceId is a bigint (long) with no comment, index or uniqueness declared
                    // in this model, so the schema does not stop two messages sharing a value.
                    b.Property<long>("SequenceId")
                        .HasColumnType("bigint");

                    // State holds the sent and recalled codes from its comment. A recall is an
                    // update of this column, not a row deletion, so it does not fire the SET NULL
                    // rule on conversations.
                    b.Property<sbyte>("State")
                        .HasColumnType("tinyint(4)")
                        .HasComment("消息状态(0:已发送,1:已撤回)\t");

                    b.Property<string>("StreamKey")
                        .IsRequired()
                        .HasMaxLength(255)
                        .HasColumnType("varchar(255)")
                        .HasComment("消息推送唯一标识符");

                    b.HasKey("Id")
                        .HasName("PRIMARY");

                    // Backs messages_ibfk_1. No index is declared on Recipient or SequenceId.
                    b.HasIndex(new[] { "Sender" }, "Sender");

                    b.ToTable("messages", (string)null);

                    b.HasCharSet("utf8mb4");
                    b.UseCollation("utf8mb4_general_ci");
                });

            // UserId is a non-nullable int with the required key notifications_ibfk_1, so every
            // notification row must reference an existing user.
            modelBuilder.Entity("IM_API.Models.Notification", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int(11)")
                        .HasColumnName("ID");

                    MySqlPropertyBuilderExtensions.UseMySqlIdentityColumn(b.Property<int>("Id"));

                    b.Property<string>("Content")
                        .IsRequired()
                        .HasColumnType("text")
                        .HasComment("通知内容");

                    b.Property<DateTime>("Created")
                        .HasColumnType("datetime")
                        .HasComment("创建时间");

                    b.Property<sbyte>("Ntype")
                        .HasColumnType("tinyint(4)")
                        .HasColumnName("NType")
                        .HasComment("通知类型(0：文本)");

                    b.Property<string>("Title")
                        .IsRequired()
                        .HasMaxLength(40)
                        .HasColumnType("varchar(40)")
                        .HasComment("通知标题");

                    b.Property<int>("UserId")
                        .HasColumnType("int(11)")
                        .HasComment("接收人（为空为全体通知）");

                    b.HasKey("Id")
                        .HasName("PRIMARY");

                    b.HasIndex(new[] { "UserId" }, "Userld")
                        .HasDatabaseName("Userld3");

                    b.ToTable("notifications", (string)null);

                    b.HasCharSet("utf8mb4");
                    b.UseCollation("utf8mb4_general_ci");
                });

            // Only the primary key is indexed. Code and Name carry no uniqueness constraint in
            // this model.
            modelBuilder.Entity("IM_API.Models.Permission", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int(11)")
                        .HasColumnName("ID");

                    MySqlPropertyBuilderExtensions.UseMySqlIdentityColumn(b.Property<int>("Id"));

                    b.Property<int>("Code")
                        .HasColumnType("int(11)")
                        .HasComment("权限编码\t");

                    b.Property<DateTime>("Created")
                        .HasColumnType("datetime")
                        .HasComment("创建时间\t");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .HasComment("权限名称\t");

                    b.Property<int>("Ptype")
                        .HasColumnType("int(11)")
                        .HasColumnName("PType")
                        .HasComment("权限类型(0:增,1:删,2:改,3:查)\t");

                    b.HasKey("Id")
                        .HasName("PRIMARY");

                    b.ToTable("permissions", (string)null);

                    b.HasCharSet("utf8mb4");
                    b.UseCollation("utf8mb4_general_ci");
                });

            // Joins permissions to roles. Unlike every other entity here, Id has neither
            // ValueGeneratedOnAdd nor an identity call, so ID is not AUTO_INCREMENT. Each insert
            // must supply its own Id, and reusing one fails on PRIMARY.
            modelBuilder.Entity("IM_API.Models.Permissionarole", b =>
                {
                    b.Property<int>("Id")
                        .HasColumnType("int(11)")
                        .HasColumnName("ID");

                    b.Property<int>("PermissionId")
                        .HasColumnType("int(11)")
                        .HasComment("权限\t");

                    b.Property<int>("RoleId")
                        .HasColumnType("int(11)")
                        .HasComment("角色\t");

                    b.HasKey("Id")
                        .HasName("PRIMARY");

                    b.HasIndex(new[] { "PermissionId" }, "Permissionld");

                    b.HasIndex(new[] { "RoleId" }, "Roleld");

                    b.ToTable("permissionarole", (string)null);

                    b.HasCharSet("utf8mb4");
                    b.UseCollation("utf8mb4_general_ci");
                });

            // Roles are the principal for admins.RoleId and for permissionarole.RoleId.
            modelBuilder.Entity("IM_API.Models.Role", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int(11)")
                        .HasColumnName("ID");

                    MySqlPropertyBuilderExtensions.UseMySqlIdentityColumn(b.Property<int>("Id"));

                    b.Property<DateTime>("Created")
                        .HasColumnType("datetime")
                        .HasComment("创建时间\t");

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasColumnType("text")
                        .HasComment("角色描述\t");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasMaxLength(20)
                        .HasColumnType("varchar(20)")
                        .HasComment("角色名称\t");

                    b.HasKey("Id")
                        .HasName("PRIMARY");

                    b.ToTable("roles", (string)null);

                    b.HasCharSet("utf8mb4");
                    b.UseCollation("utf8mb4_general_ci");
                });

            modelBuilder.Entity("IM_API.Models.User", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int(11)")
                        .HasColumnName("ID");

                    MySqlPropertyBuilderExtensions.UseMySqlIdentityColumn(b.Property<int>("Id"));

                    b.Property<string>("Avatar")
                        .HasMaxLength(255)
                        .HasColumnType("varchar(255)")
                        .HasComment("用户头像链接");

                    b.Property<DateTime>("Created")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("datetime")
                        .HasDefaultValueSql("'1970-01-01 00:00:00'")
                        .HasComment("创建时间");

                    // Soft-delete flag: a deleted account keeps its row, so its username stays
                    // taken under the unique index below, and rows referencing it keep their
                    // foreign keys intact.
                    b.Property<sbyte>("IsDeleted")
                        .HasColumnType("tinyint(4)")
                        .HasComment("软删除标识\r\n0：账号正常\r\n1：账号已删除");

                    b.Property<string>("NickName")
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .HasComment("用户昵称");

                    b.Property<sbyte>("OnlineStatus")
                        .HasColumnType("tinyint(4)")
                        .HasComment("用户在线状态\r\n0（默认）：不在线\r\n1：在线");

                    b.Property<string>("Password")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .HasComment("密码");

                    // Status has a store default of '1' and is ValueGeneratedOnAdd, while
                    // default(sbyte) is 0. Saving a new User with Status = 0 therefore makes EF
                    // omit the column, and MySQL stores 1. A Status of 2 is sent as 2.
                    b.Property<sbyte>("Status")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("tinyint(4)")
                        .HasDefaultValueSql("'1'")
                        .HasComment("账户状态\r\n(0：未激活,1：正常,2：封禁)");

                    // Updated is nullable here, unlike admins.Updated, so a user row can exist
                    // without a modification time.
                    b.Property<DateTime?>("Updated")
                        .HasColumnType("datetime")
                        .HasComment("修改时间");

                    b.Property<string>("Username")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("varchar(50)")
                        .HasComment("唯一用户名");

                    b.HasKey("Id")
                        .HasName("PRIMARY");

                    b.HasIndex(new[] { "Id" }, "ID")
                        .HasDatabaseName("ID3");

                    // A unique index, so inserting a second user with an existing username fails.
                    // Comparison follows utf8mb4_general_ci, which ignores case, so "Alice" and
                    // "alice" collide.
                    b.HasIndex(new[] { "Username" }, "Username")
                        .IsUnique();

                    b.ToTable("users", (string)null);

                    b.HasCharSet("utf8mb4");
                    b.UseCollation("utf8mb4_general_ci");
                });

            // Start of the relationship pass. Each HasOne names its principal by string, and
            // HasConstraintName pins the existing MySQL constraint name, so the model's keys line
            // up with the constraints already in the database.
            modelBuilder.Entity("IM_API.Models.Admin", b =>
                {
                    b.HasOne("IM_API.Models.Role", "Role")
                        .WithMany("Admins")
                        .HasForeignKey("RoleId")
                        .IsRequired()
                        .HasConstraintName("admins_ibfk_1");

                    b.Navigation("Role");
                });

            // The only relationship in the model with an explicit delete behavior. SetNull here
            // matches the constraint Up creates. LastReadMessage is optional because it lacks
            // IsRequired, in line with the nullable column.
            modelBuilder.Entity("IM_API.Models.Conversation", b =>
                {
                    b.HasOne("IM_API.Models.Message", "LastReadMessage")
                        .WithMany("Conversations")
                        .HasForeignKey("LastReadMessageId")
                        .OnDelete(DeleteBehavior.SetNull)
                        .HasConstraintName("conversations_ibfk_2");

                    b.HasOne("IM_API.Models.User", "User")
                        .WithMany("Conversations")
                        .HasForeignKey("UserId")
                        .IsRequired()
                        .HasConstraintName("conversations_ibfk_1");

                    b.Navigation("LastReadMessage");

                    b.Navigation("User");
                });

            modelBuilder.Entity("IM_API.Models.Device", b =>
                {
                    b.HasOne("IM_API.Models.User", "User")
                        .WithMany("Devices")
                        .HasForeignKey("UserId")
                        .IsRequired()
                        .HasConstraintName("devices_ibfk_1");

                    b.Navigation("User");
                });

            modelBuilder.Entity("IM_API.Models.File", b =>
                {
                    b.HasOne("IM_API.Models.Message", "Message")
                        .WithMany("Files")
                        .HasForeignKey("MessageId")
                        .IsRequired()
                        .HasConstraintName("files_ibfk_1");

                    b.Navigation("Message");
                });

            // Two relationships from Friend to User need distinct inverse collections
            // (FriendFriendNavigations and FriendUsers). Without them EF could not tell which
            // foreign key a User-side navigation belongs to.
            modelBuilder.Entity("IM_API.Models.Friend", b =>
                {
                    b.HasOne("IM_API.Models.User", "FriendNavigation")
                        .WithMany("FriendFriendNavigations")
                        .HasForeignKey("FriendId")
                        .IsRequired()
                        .HasConstraintName("用户2id");

                    b.HasOne("IM_API.Models.User", "User")
                        .WithMany("FriendUsers")
                        .HasForeignKey("UserId")
                        .IsRequired()
                        .HasConstraintName("用户id");

                    b.Navigation("FriendNavigation");

                    b.Navigation("User");
                });

            // Same pattern as Friend: requester and responder each get their own navigation pair,
            // and both keys are required.
            modelBuilder.Entity("IM_API.Models.FriendRequest", b =>
                {
                    b.HasOne("IM_API.Models.User", "RequestUserNavigation")
                        .WithMany("FriendRequestRequestUserNavigations")
                        .HasForeignKey("RequestUser")
                        .IsRequired()
                        .HasConstraintName("friend_request_ibfk_1");

                    b.HasOne("IM_API.Models.User", "ResponseUserNavigation")
                        .WithMany("FriendRequestResponseUserNavigations")
                        .HasForeignKey("ResponseUser")
                        .IsRequired()
                        .HasConstraintName("friend_request_ibfk_2");

                    b.Navigation("RequestUserNavigation");

                    b.Navigation("ResponseUserNavigation");
                });

            modelBuilder.Entity("IM_API.Models.Group", b =>
                {
                    b.HasOne("IM_API.Models.User", "GroupMasterNavigation")
                        .WithMany("Groups")
                        .HasForeignKey("GroupMaster")
                        .IsRequired()
                        .HasConstraintName("groups_ibfk_1");

                    b.Navigation("GroupMasterNavigation");
                });

            // The group reference is required, while the two user references have no IsRequired,
            // matching their nullable columns.
            modelBuilder.Entity("IM_API.Models.GroupInvite", b =>
                {
                    b.HasOne("IM_API.Models.Group", "Group")
                        .WithMany("GroupInvites")
                        .HasForeignKey("GroupId")
                        .IsRequired()
                        .HasConstraintName("group_invite_ibfk_2");

                    b.HasOne("IM_API.Models.User", "InviteUserNavigation")
                        .WithMany("GroupInviteInviteUserNavigations")
                        .HasForeignKey("InviteUser")
                        .HasConstraintName("group_invite_ibfk_1");

                    b.HasOne("IM_API.Models.User", "InvitedUserNavigation")
                        .WithMany("GroupInviteInvitedUserNavigations")
                        .HasForeignKey("InvitedUser")
                        .HasConstraintName("group_invite_ibfk_3");

                    b.Navigation("Group");

                    b.Navigation("InviteUserNavigation");

                    b.Navigation("InvitedUserNavigation");
                });

            modelBuilder.Entity("IM_API.Models.GroupMember", b =>
                {
                    b.HasOne("IM_API.Models.Group", "Group")
                        .WithMany("GroupMembers")
                        .HasForeignKey("GroupId")
                        .IsRequired()
                        .HasConstraintName("group_member_ibfk_2");

                    b.HasOne("IM_API.Models.User", "User")
                        .WithMany("GroupMembers")
                        .HasForeignKey("UserId")
                        .IsRequired()
                        .HasConstraintName("group_member_ibfk_1");

                    b.Navigation("Group");

                    b.Navigation("User");
                });

            modelBuilder.Entity("IM_API.Models.GroupRequest", b =>
                {
                    b.HasOne("IM_API.Models.Group", "Group")
                        .WithMany("GroupRequests")
                        .HasForeignKey("GroupId")
                        .IsRequired()
                        .HasConstraintName("group_request_ibfk_1");

                    b.HasOne("IM_API.Models.User", "User")
                        .WithMany("GroupRequests")
                        .HasForeignKey("UserId")
                        .IsRequired()
                        .HasConstraintName("group_request_ibfk_2");

                    b.Navigation("Group");

                    b.Navigation("User");
                });

            modelBuilder.Entity("IM_API.Models.LoginLog", b =>
                {
                    b.HasOne("IM_API.Models.User", "User")
                        .WithMany("LoginLogs")
                        .HasForeignKey("UserId")
                        .IsRequired()
                        .HasConstraintName("login_log_ibfk_1");

                    b.Navigation("User");
                });

            modelBuilder.Entity("IM_API.Models.Message", b =>
                {
                    b.HasOne("IM_API.Models.User", "SenderNavigation")
                        .WithMany("Messages")
                        .HasForeignKey("Sender")
                        .IsRequired()
                        .HasConstraintName("messages_ibfk_1");

                    b.Navigation("SenderNavigation");
                });

            modelBuilder.Entity("IM_API.Models.Notification", b =>
                {
                    b.HasOne("IM_API.Models.User", "User")
                        .WithMany("Notifications")
                        .HasForeignKey("UserId")
                        .IsRequired()
                        .HasConstraintName("notifications_ibfk_1");

                    b.Navigation("User");
                });

            modelBuilder.Entity("IM_API.Models.Permissionarole", b =>
                {
                    b.HasOne("IM_API.Models.Permission", "Permission")
                        .WithMany("Permissionaroles")
                        .HasForeignKey("PermissionId")
                        .IsRequired()
                        .HasConstraintName("permissionarole_ibfk_2");

                    b.HasOne("IM_API.Models.Role", "Role")
                        .WithMany("Permissionaroles")
                        .HasForeignKey("RoleId")
                        .IsRequired()
                        .HasConstraintName("permissionarole_ibfk_1");

                    b.Navigation("Permission");

                    b.Navigation("Role");
                });

            // Final pass: declares the collection navigations on the principal side. Each name
            // must equal a WithMany name used above, or building the model fails on an unknown
            // navigation.
            modelBuilder.Entity("IM_API.Models.Group", b =>
                {
                    b.Navigation("GroupInvites");

                    b.Navigation("GroupMembers");

                    b.Navigation("GroupRequests");
                });

            // Message.Conversations is the inverse of Conversation.LastReadMessage. One message
            // can be the last read message of many conversations, which is why a single message
            // delete under SET NULL can update several conversation rows.
            modelBuilder.Entity("IM_API.Models.Message", b =>
                {
                    b.Navigation("Conversations");

                    b.Navigation("Files");
                });

            modelBuilder.Entity("IM_API.Models.Permission", b =>
                {
                    b.Navigation("Permissionaroles");
                });

            modelBuilder.Entity("IM_API.Models.Role", b =>
                {
                    b.Navigation("Admins");

                    b.Navigation("Permissionaroles");
                });

            // Users are the principal of 14 navigations spread over 11 tables. Deleting or
            // re-keying a users row is checked against every one of those foreign keys.
            modelBuilder.Entity("IM_API.Models.User", b =>
                {
                    b.Navigation("Conversations");

                    b.Navigation("Devices");

                    b.Navigation("FriendFriendNavigations");

                    b.Navigation("FriendRequestRequestUserNavigations");

                    b.Navigation("FriendRequestResponseUserNavigations");

                    b.Navigation("FriendUsers");

                    b.Navigation("GroupInviteInviteUserNavigations");

                    b.Navigation("GroupInviteInvitedUserNavigations");

                    b.Navigation("GroupMembers");

                    b.Navigation("GroupRequests");

                    b.Navigation("Groups");

                    b.Navigation("LoginLogs");

                    b.Navigation("Messages");

                    b.Navigation("Notifications");
                });
#pragma warning restore 612, 618
        }
    }
}
