/*
 * A cell number and code pair with value equality, so List.Contains in CodeLockController matches
 * an entered pair against the configured ones. Equals requires the exact same runtime type, and
 * GetHashCode combines the same two fields so that equal pairs hash alike.
 */
using System;

namespace SOLLETIX.MiniGames.StationCodeLock
{
    [Serializable]
    public class LockCellModel
    {
        public string CellNumber;
        public string CellCode;
        
        protected bool Equals(LockCellModel otherModel)
        {
            return CellNumber == otherModel.CellNumber && CellCode == otherModel.CellCode;
        }

        public override bool Equals(object otherObject)
        {
            if (otherObject is null) return false;
            if (ReferenceEquals(this, otherObject)) return true;
            if (otherObject.GetType() != this.GetType()) return false;
            return Equals((LockCellModel) otherObject);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(CellNumber, CellCode);
        }
        
        public void Clear()
        {
            CellNumber = string.Empty;
            CellCode = string.Empty;
        }
    }
}
