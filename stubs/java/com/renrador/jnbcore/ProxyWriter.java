// Stand-in for the product's Java proxy writer (jnbcore with BCEL): writes a jar of Java proxy classes for .NET types.
// Request lines after "proxyjar<TAB>path<TAB>is50Targeted(0/1)", names in Java form (int, java.lang.String, a.B[]):
//   class modifiers name superclass interfaces(,)     then its members:
//   field modifiers name type [constant]              method modifiers name returnType params(,)   (<init> = constructor)
// Modifier words: static final abstract interface enum varargs; everything is public. Bodies throw: the product's runtime supplies the real ones.
package com.renrador.jnbcore;

import java.io.*;
import java.math.BigInteger;
import java.util.*;
import java.util.jar.*;
import org.apache.bcel.Const;
import org.apache.bcel.generic.*;

class ProxyWriter
{
	static void write(List<String[]> request) throws IOException
	{
		String[] head = request.get(0);
		int major = head[2].equals("1") ? 49 : 48;
		List<ClassGen> classes = new ArrayList<>();
		ClassGen cg = null;
		for (String[] r : request.subList(1, request.size()))
		{
			int access = access(r[1]);
			if (r[0].equals("class"))
			{
				String[] interfaces = r[4].isEmpty() ? new String[0] : r[4].split(",");
				cg = new ClassGen(r[2], r[3], r[2].substring(r[2].lastIndexOf('.') + 1) + ".java", access | ((access & Const.ACC_INTERFACE) == 0 ? Const.ACC_SUPER : 0), interfaces);
				cg.setMajor(major);
				cg.setMinor(0);
				classes.add(cg);
			}
			else if (r[0].equals("field"))
			{
				FieldGen fg = new FieldGen(cg.isInterface() ? Const.ACC_PUBLIC | Const.ACC_STATIC | Const.ACC_FINAL : access, type(r[3]), r[2], cg.getConstantPool());
				if (r.length > 4 && fg.isStatic() && fg.isFinal())
				{
					constant(fg, r[3], r[4]);
				}
				cg.addField(fg.getField());
			}
			else
			{
				method(cg, access, r[2], type(r[3]), r[4]);
			}
		}
		try (JarOutputStream jar = new JarOutputStream(new FileOutputStream(head[1]), new Manifest()))
		{
			for (ClassGen c : classes)
			{
				jar.putNextEntry(new JarEntry(c.getClassName().replace('.', '/') + ".class"));
				jar.write(c.getJavaClass().getBytes());
				jar.closeEntry();
			}
		}
	}

	static void method(ClassGen cg, int access, String name, Type returnType, String params)
	{
		String[] names = params.isEmpty() ? new String[0] : params.split(",");
		Type[] types = new Type[names.length];
		for (int i = 0; i < names.length; i++)
		{
			types[i] = type(names[i]);
		}
		if (cg.isInterface())
		{
			access = (access & Const.ACC_VARARGS) | Const.ACC_PUBLIC | Const.ACC_ABSTRACT;
		}
		InstructionList il = null;
		if ((access & Const.ACC_ABSTRACT) == 0)
		{
			InstructionFactory f = new InstructionFactory(cg);
			il = new InstructionList();
			il.append(f.createNew("java.lang.UnsupportedOperationException"));
			il.append(InstructionConst.DUP);
			il.append(f.createInvoke("java.lang.UnsupportedOperationException", "<init>", Type.VOID, Type.NO_ARGS, Const.INVOKESPECIAL));
			il.append(InstructionConst.ATHROW);
		}
		MethodGen mg = new MethodGen(access, returnType, types, null, name, cg.getClassName(), il, cg.getConstantPool());
		if (il != null)
		{
			mg.setMaxStack();
			mg.setMaxLocals();
		}
		cg.addMethod(mg.getMethod());
	}

	static void constant(FieldGen fg, String type, String value)
	{
		switch (type)
		{
			case "java.lang.String": fg.setInitValue(value); break;
			case "boolean": fg.setInitValue(Boolean.parseBoolean(value)); break;
			case "float": fg.setInitValue(Float.parseFloat(value)); break;
			case "double": fg.setInitValue(Double.parseDouble(value)); break;
			case "long": fg.setInitValue(new BigInteger(value).longValue()); break;
			case "int": fg.setInitValue(new BigInteger(value).intValue()); break;
			case "short": fg.setInitValue(new BigInteger(value).shortValue()); break;
			case "byte": fg.setInitValue(new BigInteger(value).byteValue()); break;
			case "char": fg.setInitValue((char)new BigInteger(value).intValue()); break;
			default: break;
		}
	}

	static int access(String words)
	{
		int access = Const.ACC_PUBLIC;
		for (String w : words.split(" "))
		{
			switch (w)
			{
				case "static": access |= Const.ACC_STATIC; break;
				case "final": access |= Const.ACC_FINAL; break;
				case "abstract": access |= Const.ACC_ABSTRACT; break;
				case "interface": access |= Const.ACC_INTERFACE | Const.ACC_ABSTRACT; break;
				case "enum": access |= Const.ACC_ENUM; break;
				case "varargs": access |= Const.ACC_VARARGS; break;
				default: break;
			}
		}
		return access;
	}

	static Type type(String name)
	{
		if (name.endsWith("[]"))
		{
			return new ArrayType(type(name.substring(0, name.length() - 2)), 1);
		}
		switch (name)
		{
			case "void": return Type.VOID;
			case "boolean": return Type.BOOLEAN;
			case "byte": return Type.BYTE;
			case "char": return Type.CHAR;
			case "short": return Type.SHORT;
			case "int": return Type.INT;
			case "long": return Type.LONG;
			case "float": return Type.FLOAT;
			case "double": return Type.DOUBLE;
			default: return new ObjectType(name);
		}
	}
}
