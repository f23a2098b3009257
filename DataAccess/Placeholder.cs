namespace DataAccess { }
