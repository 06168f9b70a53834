// Stand-in for Firebase: the sign-in service's current user and one database tree in memory, keyed by path.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Firebase.Auth
{
    public class FirebaseAuth
    {
        public static FirebaseAuth DefaultInstance { get; } = new();
        public FirebaseUser CurrentUser;
    }

    public class FirebaseUser
    {
        public string UserId, DisplayName;
    }
}

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        public static FirebaseDatabase DefaultInstance { get; } = new();
        public DatabaseReference RootReference { get; } = new("", new());
    }

    public class DataSnapshot(string path, Dictionary<string, object> data)
    {
        public object Value => data.GetValueOrDefault(path);
        public DataSnapshot Child(string key) => new(path + "/" + key, data);
        public IEnumerable<DataSnapshot> Children => data.Keys.Where(k => k.StartsWith(path + "/"))
            .Select(k => k.Split('/')[path.Split('/').Length]).Distinct().Select(Child);
    }

    public class DatabaseReference(string path, Dictionary<string, object> data)
    {
        public DatabaseReference Child(string key) => new(path + "/" + key, data);

        /// <summary>
        /// Writes here and reads below complete at once, while Firebase finishes these tasks later.
        /// </summary>
        public Task SetValueAsync(object value)
        {
            data[path] = value;
            return Task.CompletedTask;
        }

        public Task<DataSnapshot> GetValueAsync() => Task.FromResult(new DataSnapshot(path, new(data)));
    }
}
