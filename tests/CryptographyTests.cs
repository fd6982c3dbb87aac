using System.Text;
using RentaTec.Utils.Security;
using Xunit;

public class CryptographyTests
{
    private static Cryptography User(string address, string password, Cryptography peer, string messagePassword)
    {
        var user = new Cryptography { UserPassword = Transform.Password(address, password), UserProvidedPassword = messagePassword };
        if (peer != null)
            user.PublicKeyServerFile = peer.PublicKeyRegistration;
        return user;
    }

    [Fact]
    public void BothSidesOfAMessageShareItsKeyAndOnlyTheRightMessagePasswordOpensIt()
    {
        var sender = User("anna@example.org", "secret1", null, "pw");
        var addressee = User("ben@example.org", "secret2", sender, "pw");
        sender.PublicKeyServerFile = addressee.PublicKeyRegistration;

        var text = sender.EncryptText("hello");
        Assert.Equal("SENDhello", addressee.DecryptToString(text.FromBase64(), Encoding.ASCII.GetBytes(addressee.PasswordFile)));

        var wrong = User("ben@example.org", "secret2", sender, "guess");
        Assert.False(wrong.DecryptToString(text.FromBase64(), Encoding.ASCII.GetBytes(wrong.PasswordFile)).StartsWith("SEND"));
    }

    [Fact]
    public void AFileDecryptsOnlyWithTheKeyItWasEncryptedWith()
    {
        Environment.SetEnvironmentVariable("SYLATOR_DATA", Environment.GetEnvironmentVariable("SYLATOR_DATA") ?? Path.Combine(Path.GetTempPath(), "crypto" + Guid.NewGuid().ToString("N")));
        var sender = User("anna@example.org", "secret1", null, "");
        var addressee = User("ben@example.org", "secret2", sender, "");
        sender.PublicKeyServerFile = addressee.PublicKeyRegistration;

        var plain = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".bin");
        var bytes = new byte[] { 1, 2, 0, 0, 83, 69, 0, 0 };
        File.WriteAllBytes(plain, bytes);
        sender.EncryptFile(plain);
        var encrypted = new RentaTec.Utils.FileManager(Path.GetFileName(plain), RentaTec.Utils.FileManager.BelnevikFolder.Send).FullPath;

        Assert.True(addressee.DecryptFile(encrypted, plain + ".out"));
        Assert.Equal(bytes, File.ReadAllBytes(plain + ".out"));
        Assert.False(User("carl@example.org", "secret3", sender, "").DecryptFile(encrypted, plain + ".bad"));
    }

    [Fact]
    public void ASavedPasswordSignsInWithTheSameHashAsTheTypedOne()
    {
        Assert.Equal(Transform.Password("anna@example.org", "secret1"),
            Transform.PasswordForLogin(Transform.PasswordToSave("anna@example.org", "secret1")));
    }
}
