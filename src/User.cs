/*
 * Carries one user's data as plain properties, each reading and writing its own private field with
 * no checks or conversion. Id and Role are integers starting at 0, the five At_ flags are booleans
 * starting at false, and the strings start null. Nothing here talks to the database; filling and
 * saving a User is left to callers.
 */
namespace DatabaseLayer
{
    /// <summary>
    /// 用户类
    /// </summary>
    public class User
    {
        private int _Id;
        private string _UserName;
        private string _Pwd;
        private int _Role;
        private bool _At_Download;
        private bool _At_Upload;
        private bool _At_Brouse;
        private bool _At_Edit;
        private bool _At_Delete;

        private string _Department;
        private string _Position;

        public int Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }
        /// <summary>
        /// Pwd stores whatever string is assigned; this class does no hashing or checking.
        /// </summary>
        public string Pwd
        {
            get { return _Pwd; }
            set { _Pwd = value; }
        }

        public int Role
        {
            get { return _Role; }
            set { _Role = value; }
        }

        /// <summary>
        /// The property is spelled At_DownLoad with a capital L while the field is _At_Download, so
        /// code that binds by name must use the property's spelling.
        /// </summary>
        public bool At_DownLoad
        {
            get { return _At_Download; }
            set { _At_Download = value;}
        }

        public bool At_Upload
        {
            get { return _At_Upload; }
            set { _At_Upload = value;}
        }

        public bool At_Brouse
        {
            get { return _At_Brouse; }
            set { _At_Brouse = value;}
        }

        public bool At_Edit
        {
            get { return _At_Edit; }
            set { _At_Edit = value;}
        }

        public bool At_Delete
        {
            get { return _At_Delete; }
            set { _At_Delete = value;}
        }

        public string Department
        {
            get { return _Department; }
            set { _Department = value; }
        }

        public string Position
        {
            get { return _Position; }
            set { _Position = value;}
        }

    
    }
}
