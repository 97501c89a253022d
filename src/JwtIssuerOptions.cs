using System;
using Microsoft.IdentityModel.Tokens;

namespace Pelberia.Mobile
{
    /// <summary>
    /// IssuedAt and NotBefore have no stored value and read DateTime.UtcNow on every access, so
    /// they are always UTC and move with the clock. Expiration reads IssuedAt again, so it is the
    /// current time plus ValidFor at that moment. For example, a read at 12:00:00 UTC with the
    /// 15-minute default gives 12:15:00. Separate reads of IssuedAt and Expiration can therefore
    /// differ by slightly more than ValidFor. Capture one value if the two must match exactly.
    /// ValidFor is not range-checked here, so zero or a negative span puts Expiration at or before
    /// IssuedAt. JtiGenerator returns a new delegate on each get, and each call yields a fresh GUID
    /// string. Audience, Issuer, Subject and SigningCredentials have no defaults and stay null
    /// until assigned.
    /// </summary>
    public class JwtIssuerOptions
    {
        /// <summary>
        /// "aud" (Audience) Claim - From RFC 7519. https://tools.ietf.org/html/rfc7519#section-4.1.3
        /// The "aud" (audience) claim identifies the recipients that the JWT is intended for.  Each
        /// principal intended to process the JWT MUST identify itself with a value in the audience
        /// claim.  If the principal processing the claim does not identify itself with a value in the
        /// "aud" claim when this claim is present, then the JWT MUST be rejected.  In the general case,
        /// the "aud" value is an array of case- sensitive strings, each containing a StringOrURI value.
        /// In the special case when the JWT has one audience, the "aud" value MAY be a single case-
        /// sensitive string containing a StringOrURI value.  The interpretation of audience values is
        /// generally application specific.  Use of this claim is OPTIONAL.
        /// </summary>
        public string Audience { get; set; }
 
        /// <summary>
        /// "exp" (Expiration Time) Claim - From RFC 7519. https://tools.ietf.org/html/rfc7519#section-4.1.4
        /// The "exp" (expiration time) claim identifies the expiration time on or after which the
        /// JWT MUST NOT be accepted for processing.  The processing of the "exp" claim requires that
        /// the current date/time MUST be before the expiration date/time listed in the "exp" claim.
        /// Implementers MAY provide for some small leeway, usually no more than a few minutes, to account
        /// for clock skew.  Its value MUST be a number containing a NumericDate value.  Use of this claim is OPTIONAL.
        /// </summary>
        public DateTime Expiration => IssuedAt.Add(ValidFor);
 
        /// <summary>
        /// "iat" (Issued At) Claim - From RFC 7519. https://tools.ietf.org/html/rfc7519#section-4.1.6
        /// The "iat" (issued at) claim identifies the time at which the JWT was issued.
        /// This claim can be used to determine the age of the JWT. Its value MUST be a number containing
        /// a NumericDate value. Use of this claim is OPTIONAL.
        /// </summary>
        public DateTime IssuedAt  => DateTime.UtcNow; 

        /// <summary>
        /// "iss" (Issuer) Claim - From RFC 7519. See https://tools.ietf.org/html/rfc7519#section-4.1.1
        /// The "iss" (issuer) claim identifies the principal that issued the JWT. The processing of
        /// this claim is generally application specific. The "iss" value is a case-sensitive string
        /// containing a StringOrURI value. Use of this claim is OPTIONAL.
        /// </summary>
        public string Issuer { get; set; }
 
        /// <summary>
        /// "jti" (JWT ID) Claim - From RFC 7519. https://tools.ietf.org/html/rfc7519#section-4.1.7
        /// The "jti" (JWT ID) claim provides a unique identifier for the JWT. The identifier MUST be
        /// assigned in a manner that ensures that there is a negligible probability that the same value
        /// will be accidentally assigned to a different data object; if the application uses multiple issuers,
        /// collisions MUST be prevented among values produced by different issuers as well.
        /// The "jti" claim can be used to prevent the JWT from being replayed. The "jti" value is a case-
        /// sensitive string. Use of this claim is OPTIONAL.
        /// </summary>
        public Func<string> JtiGenerator =>
          () => Guid.NewGuid().ToString();
 
        /// <summary>
        /// "nbf" (Not Before) Claim - From RFC 7519. https://tools.ietf.org/html/rfc7519#section-4.1.5
        /// The "nbf" (not before) claim identifies the time before which the JWT MUST NOT be accepted for processing.
        /// The processing of the "nbf" claim requires that the current date/time MUST be after or equal to the not-before date/time listed in the "nbf" claim.
        /// Implementers MAY provide for some small leeway, usually no more than a few minutes, to account for clock skew.
        /// Its value MUST be a number containing a NumericDate value. Use of this claim is OPTIONAL.
        /// </summary>
        public DateTime NotBefore => DateTime.UtcNow;
 
        /// <summary>
        /// The signing key to use when generating tokens.
        /// </summary>
        public SigningCredentials SigningCredentials { get; set; }
 
        /// <summary>
        /// "sub" (Subject) Claim - From RFC 7519. https://tools.ietf.org/html/rfc7519#section-4.1.2
        /// The "sub" (subject) claim identifies the principal that is the subject of the JWT.
        /// The claims in a JWT are normally statements about the subject. The subject value MUST either be
        /// scoped to be locally unique in the context of the issuer or be globally unique.
        /// The processing of this claim is generally application specific. The "sub" value is a case-sensitive
        /// string containing a StringOrURI value. Use of this claim is OPTIONAL.
        /// </summary>
        public string Subject { get; set; }
 
        /// <summary>
        /// Set the timespan the token will be valid for (default is 15 min/900 seconds)
        /// </summary>
        public TimeSpan ValidFor { get; set; } = TimeSpan.FromMinutes(15);
    }
}
