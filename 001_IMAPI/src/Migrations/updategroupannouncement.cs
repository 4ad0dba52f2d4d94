/*
 * Makes the Announcement column of the groups table required. Up first rewrites every NULL
 * announcement to an empty string and then alters the text column to NOT NULL. The column keeps
 * its comment, its utf8mb4 character set and its utf8mb4_general_ci collation. Down makes the
 * column nullable again. The Migration attribute ties the class to ImContext under its id, and EF
 * Core records that id in its migrations history. BuildTargetModel holds the whole entity model as
 * it stands after this step, and EF Core diffs against that model when it generates the next
 * migration.
 */
using System;
using IM_API.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace IM_API.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(ImContext))]
    [Migration("20260309065303_update-group-announcement")]
    public class updategroupannouncement : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // UpdateData with a null key value matches the rows whose Announcement IS NULL and
            // sets them to the empty string. Rows that already hold text, including an existing
            // empty string, are left alone. For example, three groups holding NULL, "" and "hi"
            // end up holding "", "" and "hi". This step must come before the AlterColumn below,
            // because MySQL can reject adding NOT NULL to a column that still holds NULL values.
            migrationBuilder.UpdateData(
                table: "groups",
                keyColumn: "Announcement",
                keyValue: null,
                column: "Announcement",
                value: "");

            // The plain arguments and Annotation describe the column after the change, and the
            // old* arguments and OldAnnotation calls describe it before. The MySQL provider uses
            // both sides to emit a single column change. That change restates the whole column
            // definition, so leaving the comment, CharSet or collation off the new side would drop
            // them from the column.
            migrationBuilder.AlterColumn<string>(
                name: "Announcement",
                table: "groups",
                type: "text",
                nullable: false,
                comment: "群公告",
                collation: "utf8mb4_general_ci",
                oldClrType: typeof(string),
                oldType: "text",
                oldNullable: true,
                oldComment: "群公告")
                .Annotation("MySql:CharSet", "utf8mb4")
                .OldAnnotation("MySql:CharSet", "utf8mb4")
                .OldAnnotation("Relational:Collation", "utf8mb4_general_ci");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // oldNullable is omitted here, so it defaults to false, which matches the state Up
            // leaves behind. Down only relaxes the constraint. The empty strings that Up wrote are
            // not turned back into NULL, so after an Up and a Down, former NULL announcements read
            // as "".
            migrationBuilder.AlterColumn<string>(
                name: "Announcement",
                table: "groups",
                type: "text",
                nullable: true,
                comment: "群公告",
                collation: "utf8mb4_general_ci",
                oldClrType: typeof(string),
                oldType: "text",
                oldComment: "群公告")
                .Annotation("MySql:CharSet", "utf8mb4")
                .OldAnnotation("MySql:CharSet", "utf8mb4")
                .OldAnnotation("Relational:Collation", "utf8mb4_general_ci");
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // The database-wide defaults are latin1 and latin1_swedish_ci. Every entity below
            // overrides them with utf8mb4 and utf8mb4_general_ci, so text in these tables can hold
            // any Unicode character. MaxIdentifierLength 64 is MySQL's limit on identifier names,
            // and EF applies it when it builds key, index and constraint names.
            modelBuilder
                .UseCollation("latin1_swedish_ci")
                .HasAnnotation("ProductVersion", "8.0.21")
                .HasAnnotation("Relational:MaxIdentifierLength", 64);

            MySqlModelBuilderExtensions.HasCharSet(modelBuilder, "latin1");

            // AutoIncrementColumns makes AUTO_INCREMENT identity the default value-generation
            // strategy for integer keys across the model. The per-property UseMySqlIdentityColumn
            // calls below set it on each int ID.
            MySqlModelBuilderExtensions.AutoIncrementColumns(modelBuilder);

            // The snapshot first declares the scalar shape of every entity: properties, keys,
            // indexes, table and character set. It declares the foreign keys between entities
            // later, in a second pass lower down.
            modelBuilder.Entity("IM_API.Models.Admin", b =>
            {
                // Property "Id" maps to column "ID". LINQ queries use the CLR name, but raw SQL
                // must use the column name. The same split applies to DType, URL, NType, PType and
                // lastReadMessageId further down.
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("int(11)")
                    .HasColumnName("ID");

                // With AUTO_INCREMENT set, EF leaves a zero Id out of the INSERT and reads back
                // the number that MySQL assigns.
                MySqlPropertyBuilderExtensions.UseMySqlIdentityColumn(b.Property<int>("Id"));

                // MySQL datetime stores no time-zone offset and, without a precision suffix, no
                // fractional seconds. Sub-second parts are therefore not kept here, unlike the
                // datetime(6) columns in groups and upload_tasks.
                b.Property<DateTimeOffset>("Created")
                    .HasColumnType("datetime")
                    .HasComment("创建时间\t");

                // EF does not check HasMaxLength before saving, so a longer value reaches MySQL,
                // which rejects or truncates it depending on its SQL mode.
                b.Property<string>("Password")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("varchar(50)")
                    .HasComment("密码");

                b.Property<int>("RoleId")
                    .HasColumnType("int(11)")
                    .HasComment("角色");

                // tinyint(4) maps to sbyte, so State can hold -128 to 127. The column comment
                // lists what each code means, but the database enforces none of them and accepts
                // any value in that range.
                b.Property<sbyte>("State")
                    .HasColumnType("tinyint(4)")
                    .HasComment("状态（0:正常，2：封禁）\t");

                b.Property<DateTimeOffset>("Updated")
                    .HasColumnType("datetime")
                    .HasComment("更新时间\t");

                b.Property<string>("Username")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("varchar(50)")
                    .HasComment("用户名");

                // "PRIMARY" is the fixed name MySQL gives every primary key. Recording it here
                // keeps EF from trying to rename the key in a later migration.
                b.HasKey("Id")
                    .HasName("PRIMARY");

                // HasIndex with a name array and a string sets the index's name in the model.
                // InnoDB needs an index on a foreign-key column, and this one covers RoleId for
                // admins_ibfk_1.
                b.HasIndex(new[] { "RoleId" }, "RoleId");

                // Whether MySQL table names are case-sensitive depends on the server's
                // lower_case_table_names setting, so the exact lowercase spelling matters.
                b.ToTable("admins");

                MySqlEntityTypeBuilderExtensions.HasCharSet(b, "utf8mb4");
                MySqlEntityTypeBuilderExtensions.UseCollation(b, "utf8mb4_general_ci");
            });

            // Each conversation row belongs to one user through the required UserId. It carries
            // copies of the last message text and time plus an unread count. TargetId is a plain
            // int with no foreign key, so the database does not link it to users or groups.
            modelBuilder.Entity("IM_API.Models.Conversation", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("int(11)")
                    .HasColumnName("ID");

                MySqlPropertyBuilderExtensions.UseMySqlIdentityColumn(b.Property<int>("Id"));

                // ChatType here is int(11), while Message.ChatType is tinyint(4)/sbyte, so copying
                // the value between the two converts between int and sbyte.
                b.Property<int>("ChatType")
                    .HasColumnType("int(11)");

                b.Property<string>("LastMessage")
                    .IsRequired()
                    .HasMaxLength(255)
                    .HasColumnType("varchar(255)")
                    .HasComment("最后一条最新消息");

                b.Property<DateTimeOffset>("LastMessageTime")
                    .HasColumnType("datetime")
                    .HasComment("最后一条消息发送时间");

                // The CLR property LastReadSequenceId is stored in the column lastReadMessageId.
                // EF translates the name in queries, but SQL written by hand must use the column
                // name.
                b.Property<int?>("LastReadSequenceId")
                    .HasColumnType("int(11)")
                    .HasColumnName("lastReadMessageId")
                    .HasComment("最后一条未读消息ID\t");

                b.Property<int?>("MessageId")
                    .HasColumnType("int(11)");

                // StreamKey has the same type and length as messages.StreamKey, varchar(255).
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

                // This index has no explicit name, so EF's default naming applies, which is built
                // from the table and column names.
                b.HasIndex("MessageId");

                b.HasIndex(new[] { "LastReadSequenceId" }, "LastReadSequenceId");

                b.HasIndex(new[] { "UserId" }, "Userid");

                b.ToTable("conversations");

                MySqlEntityTypeBuilderExtensions.HasCharSet(b, "utf8mb4");
                MySqlEntityTypeBuilderExtensions.UseCollation(b, "utf8mb4_general_ci");
            });

            // Each device row belongs to one user through a required UserId. The CLR property
            // Dtype is stored in column "DType".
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

                b.Property<DateTimeOffset>("LastLogin")
                    .HasColumnType("datetime")
                    .HasComment("最后一次登录\t");

                b.Property<int>("UserId")
                    .HasColumnType("int(11)")
                    .HasComment("设备所属用户\t");

                b.HasKey("Id")
                    .HasName("PRIMARY");

                // This index shares its model name "Userid" with the one on conversations.
                // HasDatabaseName gives it the database name "Userid1". Several later indexes
                // follow the same suffix pattern (ID1 to ID3, Userld1 to Userld3, GroupId1), so
                // renaming one means checking the others.
                b.HasIndex(new[] { "UserId" }, "Userid")
                    .HasDatabaseName("Userid1");

                b.ToTable("devices");

                MySqlEntityTypeBuilderExtensions.HasCharSet(b, "utf8mb4");
                MySqlEntityTypeBuilderExtensions.UseCollation(b, "utf8mb4_general_ci");
            });

            // Each file row hangs off exactly one message through the required MessageId
            // (constraint files_ibfk_1).
            modelBuilder.Entity("IM_API.Models.File", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("int(11)")
                    .HasColumnName("ID");

                MySqlPropertyBuilderExtensions.UseMySqlIdentityColumn(b.Property<int>("Id"));

                b.Property<DateTimeOffset>("Created")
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

                // The (11) in int(11) is display width only. The column is a 32-bit signed
                // integer, so the largest Size it can store is 2,147,483,647 in the unit given by
                // the column comment.
                b.Property<int>("Size")
                    .HasColumnType("int(11)")
                    .HasComment("文件大小（单位：KB）\t");

                // Url is limited to 100 characters, shorter than the 255 allowed for the avatar
                // columns elsewhere.
                b.Property<string>("Url")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("varchar(100)")
                    .HasColumnName("URL")
                    .HasComment("文件储存URL\t");

                b.HasKey("Id")
                    .HasName("PRIMARY");

                b.HasIndex(new[] { "MessageId" }, "Messageld");

                b.ToTable("files");

                MySqlEntityTypeBuilderExtensions.HasCharSet(b, "utf8mb4");
                MySqlEntityTypeBuilderExtensions.UseCollation(b, "utf8mb4_general_ci");
            });

            // Each row pairs UserId with FriendId, both required foreign keys to users, and
            // carries its own RemarkName and Status.
            modelBuilder.Entity("IM_API.Models.Friend", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("int(11)")
                    .HasColumnName("ID");

                MySqlPropertyBuilderExtensions.UseMySqlIdentityColumn(b.Property<int>("Id"));

                // Avatar has no IsRequired, so the column allows NULL, unlike Group.Avatar, which
                // is required.
                b.Property<string>("Avatar")
                    .HasMaxLength(255)
                    .HasColumnType("varchar(255)")
                    .HasComment("好友头像");

                b.Property<DateTimeOffset>("Created")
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

                b.HasIndex(new[] { "Id" }, "ID");

                // MySQL can use this composite index for filters on UserId alone or on UserId and
                // FriendId together, because those form its leftmost prefix. Filters on FriendId
                // alone rely on the separate FriendId index below.
                b.HasIndex(new[] { "UserId", "FriendId" }, "Userld");

                b.HasIndex(new[] { "FriendId" }, "用户2id");

                b.ToTable("friends");

                MySqlEntityTypeBuilderExtensions.HasCharSet(b, "utf8mb4");
                MySqlEntityTypeBuilderExtensions.UseCollation(b, "utf8mb4_general_ci");
            });

            // Both RequestUser and ResponseUser are required foreign keys to users, and each has
            // its own index.
            modelBuilder.Entity("IM_API.Models.FriendRequest", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("int(11)")
                    .HasColumnName("ID");

                MySqlPropertyBuilderExtensions.UseMySqlIdentityColumn(b.Property<int>("Id"));

                b.Property<DateTimeOffset>("Created")
                    .HasColumnType("datetime")
                    .HasComment("申请时间\t");

                // Description has no IsRequired, so it allows NULL, unlike
                // GroupRequest.Description, which is required.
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

                // The column comments here and on Friend.Status swap the meanings of codes 1 and
                // 2. An accepted request is 2 here but a friend link that has been added is 1
                // there, so a state value cannot be copied across unchanged.
                b.Property<sbyte>("State")
                    .HasColumnType("tinyint(4)")
                    .HasComment("申请状态（0：待通过,1:拒绝,2:同意,3：拉黑）\t");

                b.HasKey("Id")
                    .HasName("PRIMARY");

                b.HasIndex(new[] { "RequestUser" }, "RequestUser");

                b.HasIndex(new[] { "ResponseUser" }, "ResponseUser");

                b.ToTable("friend_request");

                MySqlEntityTypeBuilderExtensions.HasCharSet(b, "utf8mb4");
                MySqlEntityTypeBuilderExtensions.UseCollation(b, "utf8mb4_general_ci");
            });

            // Each group has a required owner in GroupMaster, a foreign key to users
            // (groups_ibfk_1).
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

                // IsRequired here matches what Up does to the column. If the snapshot and the
                // database disagreed, the next generated migration would contain another
                // AlterColumn for Announcement.
                b.Property<string>("Announcement")
                    .IsRequired()
                    .HasColumnType("text")
                    .HasComment("群公告");

                // Auhority is a tinyint code whose column comment lists the join policy for each
                // value. The database does not enforce those values.
                b.Property<sbyte>("Auhority")
                    .HasColumnType("tinyint(4)")
                    .HasComment("群权限\r\n（0：需管理员同意,1：任意人可加群,2：不允许任何人加入）");

                b.Property<string>("Avatar")
                    .IsRequired()
                    .HasMaxLength(255)
                    .HasColumnType("varchar(255)")
                    .HasComment("群头像");

                b.Property<DateTimeOffset>("Created")
                    .HasColumnType("datetime")
                    .HasComment("群聊创建时间");

                b.Property<int>("GroupMaster")
                    .HasColumnType("int(11)")
                    .HasComment("群主");

                // LastMessage, LastSenderName, LastUpdateTime and MaxSequenceId carry no comment
                // or explicit length. They use the provider's default mappings: longtext for an
                // unbounded string, datetime(6) for DateTimeOffset, and bigint for long.
                b.Property<string>("LastMessage")
                    .IsRequired()
                    .HasColumnType("longtext");

                b.Property<string>("LastSenderName")
                    .IsRequired()
                    .HasColumnType("longtext");

                b.Property<DateTimeOffset>("LastUpdateTime")
                    .HasColumnType("datetime(6)");

                // MaxSequenceId is a long/bigint, the same type as Message.SequenceId.
                b.Property<long>("MaxSequenceId")
                    .HasColumnType("bigint");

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

                b.HasIndex(new[] { "Id" }, "ID")
                    .HasDatabaseName("ID1");

                b.ToTable("groups");

                MySqlEntityTypeBuilderExtensions.HasCharSet(b, "utf8mb4");
                MySqlEntityTypeBuilderExtensions.UseCollation(b, "utf8mb4_general_ci");
            });

            // Only GroupId is required on an invite. InviteUser, InvitedUser, Created and State
            // are all nullable, and the two user foreign keys below are optional, so an invite row
            // can exist with either user column NULL.
            modelBuilder.Entity("IM_API.Models.GroupInvite", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("int(11)")
                    .HasColumnName("ID");

                MySqlPropertyBuilderExtensions.UseMySqlIdentityColumn(b.Property<int>("Id"));

                b.Property<DateTimeOffset?>("Created")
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

                b.ToTable("group_invite");

                MySqlEntityTypeBuilderExtensions.HasCharSet(b, "utf8mb4");
                MySqlEntityTypeBuilderExtensions.UseCollation(b, "utf8mb4_general_ci");
            });

            modelBuilder.Entity("IM_API.Models.GroupMember", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("int(11)")
                    .HasColumnName("ID");

                MySqlPropertyBuilderExtensions.UseMySqlIdentityColumn(b.Property<int>("Id"));

                // Created has a default SQL value and ValueGeneratedOnAdd. If the CLR value is
                // default(DateTimeOffset), EF leaves the column out of the INSERT and MySQL stores
                // '1970-01-01 00:00:00'; any other value is sent as given. So a member saved
                // without setting Created reads as having joined at that 1970 instant.
                b.Property<DateTimeOffset>("Created")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("datetime")
                    .HasDefaultValueSql("'1970-01-01 00:00:00'")
                    .HasComment("加入群聊时间");

                b.Property<int>("GroupId")
                    .HasColumnType("int(11)")
                    .HasComment("群聊编号");

                // Role is an sbyte code whose column comment defines ordinary member,
                // administrator and owner. Nothing here ties it to Group.GroupMaster.
                b.Property<sbyte>("Role")
                    .HasColumnType("tinyint(4)")
                    .HasComment("成员角色（0:普通成员,1:管理员,2:群主）");

                b.Property<int>("UserId")
                    .HasColumnType("int(11)")
                    .HasComment("用户编号");

                b.HasKey("Id")
                    .HasName("PRIMARY");

                b.HasIndex(new[] { "GroupId" }, "Groupld");

                b.HasIndex(new[] { "Id" }, "ID")
                    .HasDatabaseName("ID2");

                b.HasIndex(new[] { "UserId" }, "Userld")
                    .HasDatabaseName("Userld1");

                b.ToTable("group_member");

                MySqlEntityTypeBuilderExtensions.HasCharSet(b, "utf8mb4");
                MySqlEntityTypeBuilderExtensions.UseCollation(b, "utf8mb4_general_ci");
            });

            // Both GroupId and UserId are required foreign keys. Description is required text,
            // unlike the nullable Description on friend_request.
            modelBuilder.Entity("IM_API.Models.GroupRequest", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("int(11)")
                    .HasColumnName("ID");

                MySqlPropertyBuilderExtensions.UseMySqlIdentityColumn(b.Property<int>("Id"));

                b.Property<DateTimeOffset>("Created")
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

                // This index on UserId is unnamed, so EF's default naming applies. The GroupId
                // index below has the database name "GroupId1" because its model name matches the
                // one on group_invite.
                b.HasIndex("UserId");

                b.HasIndex(new[] { "GroupId" }, "GroupId")
                    .HasDatabaseName("GroupId1");

                b.ToTable("group_request");

                MySqlEntityTypeBuilderExtensions.HasCharSet(b, "utf8mb4");
                MySqlEntityTypeBuilderExtensions.UseCollation(b, "utf8mb4_general_ci");
            });

            // Each login log row belongs to one user through a required UserId. Dtype maps to
            // column "DType", like the column of the same name on devices.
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

                b.Property<DateTimeOffset>("Logined")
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

                b.ToTable("login_log");

                MySqlEntityTypeBuilderExtensions.HasCharSet(b, "utf8mb4");
                MySqlEntityTypeBuilderExtensions.UseCollation(b, "utf8mb4_general_ci");
            });

            // Sender is a required foreign key to users. Recipient is a plain int with no foreign
            // key, so the database does not check it against users or groups.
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

                // The Guid is stored as char(36) text. No index is declared on it here, so lookups
                // by ClientMsgId scan the table.
                b.Property<Guid>("ClientMsgId")
                    .HasColumnType("char(36)");

                b.Property<string>("Content")
                    .IsRequired()
                    .HasColumnType("text")
                    .HasComment("消息内容\t");

                b.Property<DateTimeOffset>("Created")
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

                b.Property<long>("SequenceId")
                    .HasColumnType("bigint");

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

                // The unique index on (SequenceId, StreamKey) lets each SequenceId appear only
                // once per StreamKey. If two messages are saved with StreamKey "k" and SequenceId
                // 5, the second INSERT fails with a duplicate-key error. The same SequenceId under
                // different stream keys is allowed.
                b.HasIndex("SequenceId", "StreamKey")
                    .IsUnique();

                b.HasIndex(new[] { "Sender" }, "Sender");

                b.ToTable("messages");

                MySqlEntityTypeBuilderExtensions.HasCharSet(b, "utf8mb4");
                MySqlEntityTypeBuilderExtensions.UseCollation(b, "utf8mb4_general_ci");
            });

            // Each notification has a required UserId that is a foreign key to users
            // (notifications_ibfk_1), plus a required Title of at most 40 characters.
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

                b.Property<DateTimeOffset>("Created")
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

                b.ToTable("notifications");

                MySqlEntityTypeBuilderExtensions.HasCharSet(b, "utf8mb4");
                MySqlEntityTypeBuilderExtensions.UseCollation(b, "utf8mb4_general_ci");
            });

            // Permission has no secondary indexes, only its primary key. Code and Ptype are plain
            // ints with no uniqueness rule.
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

                b.Property<DateTimeOffset>("Created")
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

                b.ToTable("permissions");

                MySqlEntityTypeBuilderExtensions.HasCharSet(b, "utf8mb4");
                MySqlEntityTypeBuilderExtensions.UseCollation(b, "utf8mb4_general_ci");
            });

            // Unlike the other int keys, Id has neither ValueGeneratedOnAdd nor
            // UseMySqlIdentityColumn, so the model records no value generation and each insert
            // must supply the ID itself.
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

                b.ToTable("permissionarole");

                MySqlEntityTypeBuilderExtensions.HasCharSet(b, "utf8mb4");
                MySqlEntityTypeBuilderExtensions.UseCollation(b, "utf8mb4_general_ci");
            });

            // Roles are the principal side of both admins.RoleId and permissionarole.RoleId, as
            // the navigations at the end of the method show.
            modelBuilder.Entity("IM_API.Models.Role", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("int(11)")
                    .HasColumnName("ID");

                MySqlPropertyBuilderExtensions.UseMySqlIdentityColumn(b.Property<int>("Id"));

                b.Property<DateTimeOffset>("Created")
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

                b.ToTable("roles");

                MySqlEntityTypeBuilderExtensions.HasCharSet(b, "utf8mb4");
                MySqlEntityTypeBuilderExtensions.UseCollation(b, "utf8mb4_general_ci");
            });

            // The Guid key is stored as char(36) text and has no AUTO_INCREMENT. The value
            // generated on add comes from EF on the client, not from MySQL.
            modelBuilder.Entity("IM_API.Models.Upload.UploadTask", b =>
            {
                b.Property<Guid>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("char(36)");

                // ChunkSize and TotalChunks are 32-bit ints, while FileSize is a bigint, so a file
                // can exceed 2,147,483,647 bytes even though chunk counts and sizes cannot.
                b.Property<int>("ChunkSize")
                    .HasColumnType("int");

                b.Property<string>("ContentType")
                    .IsRequired()
                    .HasColumnType("longtext");

                b.Property<DateTimeOffset>("CreatedAt")
                    .HasColumnType("datetime(6)");

                b.Property<string>("FileHash")
                    .IsRequired()
                    .HasColumnType("longtext");

                b.Property<string>("FileName")
                    .IsRequired()
                    .HasColumnType("longtext");

                b.Property<long>("FileSize")
                    .HasColumnType("bigint");

                b.Property<string>("ObjectName")
                    .IsRequired()
                    .HasColumnType("longtext");

                // ProviderUploadId and Url lack IsRequired and allow NULL. Every other string
                // column on upload_tasks is required.
                b.Property<string>("ProviderUploadId")
                    .HasColumnType("longtext");

                // Status here is an int, not the tinyint/sbyte that the other status columns in
                // this model use.
                b.Property<int>("Status")
                    .HasColumnType("int");

                b.Property<string>("StorageProvider")
                    .IsRequired()
                    .HasColumnType("longtext");

                b.Property<int>("TotalChunks")
                    .HasColumnType("int");

                b.Property<string>("Url")
                    .HasColumnType("longtext");

                b.HasKey("Id")
                    .HasName("PRIMARY");

                b.ToTable("upload_tasks");

                MySqlEntityTypeBuilderExtensions.HasCharSet(b, "utf8mb4");
                MySqlEntityTypeBuilderExtensions.UseCollation(b, "utf8mb4_general_ci");
            });

            // users is the principal table for most foreign keys in the model. Its unique Username
            // index and its defaulted Created and Status columns shape how inserts behave.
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

                b.Property<DateTimeOffset>("Created")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("datetime")
                    .HasDefaultValueSql("'1970-01-01 00:00:00'")
                    .HasComment("创建时间");

                // IsDeleted is an ordinary tinyint flag. Its meaning comes only from the column
                // comment.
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

                // Status defaults to '1' and uses ValueGeneratedOnAdd. An sbyte 0 is the CLR
                // default, so EF leaves the column out of the INSERT and MySQL stores 1. A new
                // user saved with Status set to 0 therefore ends up with Status 1.
                b.Property<sbyte>("Status")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("tinyint(4)")
                    .HasDefaultValueSql("'1'")
                    .HasComment("账户状态\r\n(0：未激活,1：正常,2：封禁)");

                b.Property<DateTimeOffset?>("Updated")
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

                // The index is unique and the table collation utf8mb4_general_ci compares
                // case-insensitively. So with "Alice" already stored, inserting "alice" fails as a
                // duplicate.
                b.HasIndex(new[] { "Username" }, "Username")
                    .IsUnique();

                b.ToTable("users");

                MySqlEntityTypeBuilderExtensions.HasCharSet(b, "utf8mb4");
                MySqlEntityTypeBuilderExtensions.UseCollation(b, "utf8mb4_general_ci");
            });

            // The second pass over entities adds foreign keys and reference navigations.
            // HasConstraintName records the constraint names already in the database, so EF does
            // not plan to rename them.
            modelBuilder.Entity("IM_API.Models.Admin", b =>
            {
                b.HasOne("IM_API.Models.Role", "Role")
                    .WithMany("Admins")
                    .HasForeignKey("RoleId")
                    .IsRequired()
                    .HasConstraintName("admins_ibfk_1");

                b.Navigation("Role");
            });

            modelBuilder.Entity("IM_API.Models.Conversation", b =>
            {
                // This relationship is optional because MessageId is an int? and there is no
                // IsRequired. The null first argument means Conversation has no reference
                // navigation to Message, only Message.Conversations on the other side, and no
                // constraint name is recorded.
                b.HasOne("IM_API.Models.Message", null)
                    .WithMany("Conversations")
                    .HasForeignKey("MessageId");

                b.HasOne("IM_API.Models.User", "User")
                    .WithMany("Conversations")
                    .HasForeignKey("UserId")
                    .IsRequired()
                    .HasConstraintName("conversations_ibfk_1");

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

            modelBuilder.Entity("IM_API.Models.Friend", b =>
            {
                // Friend has two foreign keys to users. Each is paired with its own collection on
                // User (FriendFriendNavigations and FriendUsers), which keeps EF from merging them
                // into a single relationship.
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

            modelBuilder.Entity("IM_API.Models.FriendRequest", b =>
            {
                // FriendRequest links to users twice in the same way, once for each of RequestUser
                // and ResponseUser, each with its own User collection and constraint.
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

            modelBuilder.Entity("IM_API.Models.GroupInvite", b =>
            {
                // The group link is required. The two user links below have no IsRequired, so they
                // match the nullable InviteUser and InvitedUser columns.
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
                // A group member requires both its group and its user. These constraints are
                // group_member_ibfk_2 and group_member_ibfk_1.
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
                // Only Sender is wired to users. Messages reach their files and conversations
                // through the collections declared on Message further down.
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
                // Permissionarole links permissions to roles, and both sides are required foreign
                // keys.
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

            // These principal-side blocks declare the collection navigations named in the WithMany
            // calls above. Renaming a collection property means changing both the WithMany and the
            // matching Navigation entry.
            modelBuilder.Entity("IM_API.Models.Group", b =>
            {
                b.Navigation("GroupInvites");

                b.Navigation("GroupMembers");

                b.Navigation("GroupRequests");
            });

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

            // Each collection listed for User matches exactly one WithMany("…") above that points
            // at users. Friends, friend requests and group invites each contribute two
            // collections, one per foreign key.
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
