namespace FullSerializer {
    /// <summary>
    /// Default is declared last, so its value is 2 and default(fsMemberSerialization) is OptIn. An
    /// unset field of this type behaves as OptIn.
    /// </summary>
    public enum fsMemberSerialization {
        /// <summary>
        /// Required field attributes should be serialized, fields with the NonSerialized attribute, or
        /// are used for backing auto properties should not be serialized, and non-public fields should not be serialized.
        /// </summary>
        OptIn,

        /// <summary>
        /// Required field attributes should be serialized, field with the NonSerialized attribute should not be serialized, and
        /// all fields should be serialized.
        /// </summary>
        OptOut,

        /// <summary>
        /// Default case. The type contains the FullSerializer.fsObject attribute, and it has the same behavior as OptOut. If
        /// the type has no FullSerializer.fsObject attribute, then it has the same behavior as OptIn.
        /// </summary>
        Default
    }
}
