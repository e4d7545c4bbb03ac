using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.CSharp;
using FunctionalExtensions;
using log4net;
using Jalterex.WPF.Base;
using UI.Core.Config;

namespace UI.Core.MvvmBuilder
{
	/// <summary>
	/// Generates source for one parameter model and the configured view models with CodeDOM, then
	/// compiles it into a library.
	/// </summary>
	public static class MvvmBuilderCore
	{
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// outputName is the path of the produced assembly. Every compiler message is logged before
		/// the result is decided.
		/// </summary>
		public static Result CreateBindableBaseLibrary(Configuration configuration, string outputName)
		{
			// Selects the v4.0 C# compiler for the generated source.
			var provider = new CSharpCodeProvider(new Dictionary<string, string>{{"CompilerVersion", "v4.0"}});
			// References are plain file names, so Jalterex.Wpf.Base.dll must be resolvable at run
			// time because the generated classes derive from its types. The false argument turns
			// off debug information.
			var parameters = new CompilerParameters(new[]
			{
				"mscorlib.dll", "System.dll", "System.Core.dll", "Jalterex.Wpf.Base.dll",
			}, outputName, false);
			
			parameters.GenerateExecutable = false;

			var unit = new CodeCompileUnit();
			var dynamicNamespace = new CodeNamespace(Vars.DynamicLibraryName);
			unit.Namespaces.Add(dynamicNamespace);
			dynamicNamespace.Imports.Add(new CodeNamespaceImport("System"));
			// CreateClass emits base types by short name only, so this import is what lets Model
			// and ViewModel resolve.
			dynamicNamespace.Imports.Add(new CodeNamespaceImport("Jalterex.WPF.Base"));

			// ToArray runs the lazy CreateMvvm exactly once, before compilation.
			var types = CreateMvvm(configuration.DependencyProperties, configuration.ViewConfigurations).ToArray();
			dynamicNamespace.Types.AddRange(types);
			
			var results = provider.CompileAssemblyFromDom(parameters, new [] {unit});
			// Errors holds warnings as well as errors, so a warning alone also makes this return
			// Fail.
			results.Errors.Cast<CompilerError>().ToList()
				.ForEach(error => Log.ErrorFormat("Compilation error - {0}", error.ErrorText));
			provider.Dispose();
			return results.Errors.Count > 0 ? Result.Fail("Failed to create library") : Result.Ok();
		}
		
		/// <summary>
		/// Does the actual creating of C# classes
		/// </summary>
		/// <param name="dependencyProperties">List of parameters from which the model properties will be created</param>
		/// <param name="viewModels">List of view configurations from which view models will be created</param>
		public static IEnumerable<CodeTypeDeclaration> CreateMvvm(List<DependencyProperty> dependencyProperties, IList<ViewConfiguration> viewModels)
		{
			// The model's properties carry [Parameter], so this attribute type has to be compiled
			// in the same unit.
			yield return CreateParameterAttribute();
			
			var model = CreateBindableBaseModel(Vars.CommonModelName, dependencyProperties);
			yield return model;

			// Each view model holds the shared model through a property named after the model
			// type, and that property is set by a one-argument constructor.
			foreach (var viewConfiguration in viewModels)
			{
				var viewModel = CreateBindableBaseViewModel(viewConfiguration.ClassName, model.Name);
                // The constructor parameter is the lower-cased model name, so CommonModel gives
                // commonmodel. It is assigned through the property, so the setter's SetProperty
                // call runs.
                var constructor = CreateConstructor(model.Name, model.Name);
                viewModel.Members.Add(constructor);
                yield return viewModel;
			}
		}

		private static CodeTypeDeclaration CreateParameterAttribute()
		{
			var parameterAttribute = CreateClass("ParameterAttribute", typeof(Attribute));
			
			// The target is emitted as literal text, so it must be a valid expression in the
			// generated namespace, which imports System.
			var usage = new CodeAttributeDeclaration("AttributeUsage",
				new CodeAttributeArgument(
					new CodeTypeReferenceExpression("AttributeTargets.Property"
					)),
				new CodeAttributeArgument("AllowMultiple", new CodePrimitiveExpression(false))
				);
			
			parameterAttribute.CustomAttributes.Add(usage);
			
			// CreateField adds an underscore, giving _id. The getter and the constructor below
			// refer to that exact name.
			var idField = CreateField("id", typeof(int).Name);
			parameterAttribute.Members.Add(idField);
			
			var idProperty = new CodeMemberProperty
			{
				Attributes = MemberAttributes.Final | MemberAttributes.Public,
				Type = new CodeTypeReference(typeof(int).Name),
				Name = "Id"
			};
			idProperty.GetStatements.Add(new CodeMethodReturnStatement(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), "_id")));
			parameterAttribute.Members.Add(idProperty);

			var propertyName = new[] { "_id" };
			var propertyType = new[] { typeof(int).Name };
				
			var constructor = CreateConstructor(propertyName, propertyType, new [] { "id" });
			parameterAttribute.Members.Add(constructor);

			return parameterAttribute;
		}
		
		/// <summary>
		/// Create a model class which property names and types based on supplied parameters
		/// </summary>
		public static CodeTypeDeclaration CreateBindableBaseModel(string className, List<DependencyProperty> dependencyProperties)
		{
			var model = CreateClass(className, typeof(Model));

			// Duplicate names among the parameters surface as compilation errors, not as
			// exceptions here. An empty list gives a model with no members.
			foreach (var dependencyProperty in dependencyProperties)
			{
				// Create a backing field for the property
				var backing = CreateField(dependencyProperty.DependencyPropertyFieldName, dependencyProperty.DependencyPropertyType);
				model.Members.Add(backing);

				// Create the property
                var property = CreateBindableProperty(dependencyProperty.DependencyPropertyName, dependencyProperty.DependencyPropertyType, backing);
				// "Parameter" resolves to the generated ParameterAttribute. The id ties the
				// property to its configured parameter number.
				var paramAttribute = new CodeAttributeDeclaration("Parameter",
					new CodeAttributeArgument(new CodePrimitiveExpression(dependencyProperty.DependencyPropertyId)));
				
				property.CustomAttributes.Add(paramAttribute);

				model.Members.Add(property);	
			}
			return model;
		}

		/// <summary>
		/// Create a viewmodel class
		/// </summary>
		public static CodeTypeDeclaration CreateBindableBaseViewModel(string className, string modelName)
		{
			var viewModel = CreateClass(className, typeof(ViewModel));

			// Create a backing field for the property
			var backing = CreateField(className, modelName);
			viewModel.Members.Add(backing);

			// Create the property
			var property = CreateBindableProperty(modelName, modelName, backing);
			viewModel.Members.Add(property);

			return viewModel;
		}
        
        /// <summary>
        /// Create a simple bindable property
        /// </summary>
        public static CodeMemberProperty CreateBindableProperty(string propertyName, string propertyType, CodeMemberField backingField)
        {
            var getStatement = new CodeMethodReturnStatement(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), backingField.Name));
            var refExpression = new CodeDirectionExpression(FieldDirection.Ref, new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), backingField.Name));
            // This expression becomes the setter statement this.SetProperty(ref _field, value),
            // which is provided by the base class.
            var setStatement = new CodeMethodInvokeExpression(new CodeThisReferenceExpression(), "SetProperty", refExpression, new CodePropertySetValueReferenceExpression());

			return CreateProperty(propertyName, propertyType, getStatement, setStatement);
        }
		
		/// <summary>
		/// Creates a code class with a given name. If base class is provided it will be extended by the new class
		/// </summary>
		public static CodeTypeDeclaration CreateClass(string className, Type baseClass = null)
		{
			var codeTypeDeclaration =
					new CodeTypeDeclaration(className){ Attributes = MemberAttributes.Public };

			if (baseClass != null)
			{
				// Only the short type name is emitted, and it resolves through the
				// Jalterex.WPF.Base import.
				var baseType = new CodeTypeReference { BaseType = baseClass.Name };
				codeTypeDeclaration.BaseTypes.Add(baseType);
			}
			return codeTypeDeclaration;
		}
        
        /// <summary>
        /// Create a constructor that requires only one variable
        /// </summary>
        public static CodeConstructor CreateConstructor(string propertyName = null, string propertyType = null, string parameterName = null)
        {
			var constructor = new CodeConstructor();
			constructor.Attributes = MemberAttributes.Public;
            // Without both a name and a type, a public parameterless constructor is returned.
            if (string.IsNullOrEmpty(propertyName) || string.IsNullOrEmpty(propertyType))
            {
                return constructor;
            }
            var paramName = string.IsNullOrEmpty(parameterName) ? propertyName.ToLower() : parameterName;
            constructor.Parameters.Add(new CodeParameterDeclarationExpression(propertyType, paramName));
            var shortAssignmentStatement = new CodeAssignStatement();
            // A null target emits the bare name, so the assignment can reach either a property or
            // a field such as _id.
            shortAssignmentStatement.Left = new CodePropertyReferenceExpression(null, propertyName);
            shortAssignmentStatement.Right = new CodeArgumentReferenceExpression(paramName);
            constructor.Statements.Add(shortAssignmentStatement);
            return constructor;
        }

        /// <summary>
        /// Create a constructor that requires multiple variables
        /// </summary>
        public static CodeConstructor CreateConstructor(string[] propertyName, string[] propertyType, string[] parameterName)
        {
            var constructor = new CodeConstructor();
			constructor.Attributes = MemberAttributes.Public;
            // On a length mismatch a parameterless constructor is returned without notice.
            // parameterName must be at least as long as propertyName.
            if (propertyName.Length != propertyType.Length)
            {
                return constructor;
            }
            for (var i = 0; i < propertyName.Length; i++)
            {
                var paramName = string.IsNullOrEmpty(parameterName[i]) ? propertyName[i].ToLower() : parameterName[i];
                constructor.Parameters.Add(new CodeParameterDeclarationExpression(propertyType[i], paramName));
                var shortAssignmentStatement = new CodeAssignStatement();
                shortAssignmentStatement.Left = new CodePropertyReferenceExpression(null, propertyName[i]);
                shortAssignmentStatement.Right = new CodeArgumentReferenceExpression(paramName);
                constructor.Statements.Add(shortAssignmentStatement);
            }
            return constructor;
        }
        
        /// <summary>
		/// Create a backing field (used to store property values)
		/// </summary>
		public static CodeMemberField CreateField(string fieldName, string fieldType)
		{
			// For example, id becomes _id.
			var backingName = string.Format("_{0}", fieldName);
			return new CodeMemberField(fieldType, backingName);

		}

		/// <summary>
		/// Create a property name and type with set and get code
		/// </summary>
		public static CodeMemberProperty CreateProperty(string propertyName, string propertyType, CodeStatement getStatement, CodeExpression setStatement)
		{
			// Final makes the generated property non-virtual.
			var property = new CodeMemberProperty
			{
				Attributes = MemberAttributes.Final | MemberAttributes.Public,
				Type = new CodeTypeReference(propertyType),
				Name = propertyName
			};
			property.GetStatements.Add(getStatement);
			property.SetStatements.Add(setStatement);
			return property;
		}
	}
}
