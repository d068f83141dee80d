/// <summary>
/// Names the two social sign-in providers; FACEBOOK is zero and the default.
/// </summary>
public enum LoginSNS {
    FACEBOOK,
    GOOGLE
}
