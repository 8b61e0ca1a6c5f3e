/*
 * Builds a display profile from the name, email and picture claims of a decoded identity token.
 * Each claim is found by its exact type string, so a missing claim leaves that property null
 * instead of failing. When a claim appears more than once, the first one is used.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Linq;

namespace ZalnoRo.ExpressApp.Win
{
    public class Profile
    {
        public Profile(string name, string email, string picture)
        {
            Name = name;
            Email = email;
            Picture = picture;
        }

        public string Email { get; set; }
        public string Picture { get; set; }
        public string Name { get; set; }

        public static Profile FromJwtSecurityToken(JwtSecurityToken token)
        {
            var email = token.Claims.FirstOrDefault(c => c.Type == "email")?.Value;
            var picture = token.Claims.FirstOrDefault(c => c.Type == "picture")?.Value;

            return new Profile(
                token.Claims.FirstOrDefault(c => c.Type == "name")?.Value,
                email,
                picture
                );
        }
    }
}
