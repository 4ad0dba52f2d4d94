/*
 * Applying this migration runs an empty Up, so it changes no schema; reverting it runs Down, which
 * drops all seventeen tables of the model. The drops are ordered so that each table holding a
 * foreign key goes before the table it references.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace IM_API.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "admins");

            migrationBuilder.DropTable(
                name: "conversations");

            migrationBuilder.DropTable(
                name: "devices");

            migrationBuilder.DropTable(
                name: "files");

            migrationBuilder.DropTable(
                name: "friend_request");

            migrationBuilder.DropTable(
                name: "friends");

            migrationBuilder.DropTable(
                name: "group_invite");

            migrationBuilder.DropTable(
                name: "group_member");

            migrationBuilder.DropTable(
                name: "group_request");

            migrationBuilder.DropTable(
                name: "login_log");

            migrationBuilder.DropTable(
                name: "notifications");

            migrationBuilder.DropTable(
                name: "permissionarole");

            // messages is dropped only after conversations and files, whose foreign keys point at
            // it.
            migrationBuilder.DropTable(
                name: "messages");

            // groups follows group_invite, group_member and group_request; roles and permissions
            // follow admins and permissionarole.
            migrationBuilder.DropTable(
                name: "groups");

            migrationBuilder.DropTable(
                name: "roles");

            migrationBuilder.DropTable(
                name: "permissions");

            // users goes last because most other tables reference it.
            migrationBuilder.DropTable(
                name: "users");
        }
    }
}
